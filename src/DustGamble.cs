/*
 * Runs one crafting experiment for each Invest call: it spends the investment cost, picks and
 * grants one reward, refreshes the cost labels and fires OnExperiment. Six SpecialDrop pacers are
 * asked in a fixed priority order, and the first that says yes decides the reward. If none does, a
 * roll picks a trial key or enchanting dust. Every roll is seeded with totalTries, which then
 * advances. Init must run before Invest, Save or Load, because it creates the pacers and the drop
 * table.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System;

public class DustGambling : MonoBehaviour
{

	public enum DropType
	{
		Relic,
		Buff,
		Warp,
		AttReset,
		Coin,
		EnchantingDust,
		GetMyst,
		TrialKey,
		Resourses

	}
	public class BuffDrop : IDrop
	{
		public Result GetDrop()
		{
			// 43200 seconds is the 12 hours shown in the text, and the id returned by BuffManager
			// is what the sprite lookup matches on.
			return new Result()
			{
				type = DropType.Buff,
				id = GameManager.Instance.BuffManager.GainRandom(43200f, true),
				text = " + 12 hours"
			};
		}
	}
	public class DustDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.EnchantingDust;
			result.id = 0;
			// Integer Random.Range excludes its upper bound, so the multiplier is 2 to 6: with a
			// bonus of 1 the grant is 50 to 150 dust, and with a bonus of 2 it is 100 to 300.
			int value = UnityEngine.Random.Range(2, 7) * 25 * GameManager.Instance.Resources.EnchantingBonus.Value.ToInt();
			GameManager.Instance.Craft.GiveEnchantingDust(value);
			result.text = " + " + value;
			return result;
		}
	}
	public class RelicDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.Relic;
			result.id = 0;
			GameManager.Instance.Rubies.Change(1);
			result.text = " + 1";
			return result;
		}
	}
	public class CoinsDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.Coin;
			result.id = 0;
			GameManager.Instance.Coins.Change(1);
			result.text = " + 1";
			return result;
		}
	}
	public class GetMystDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.GetMyst;
			result.id = 0;
			GameManager.Instance.Shop.GetMysts++;
			result.text = " + 1";
			return result;
		}
	}
	public class TimeWarpDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.Warp;
			result.id = 0;
			GameManager.Instance.Shop.Warps[0]++;
			result.text = " + 1";
			return result;
		}
	}
	public class AttrResetDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.AttReset;
			result.id = 0;
			GameManager.Instance.AttributeManager.Resets++;
			result.text = " + 1 free reset";
			return result;
		}
	}
	public class KeyDrop : IDrop
	{
		public Result GetDrop()
		{
			Result result = new Result();
			result.type = DropType.TrialKey;
			result.id = 0;
			GameManager.Instance.Trials.Keys.Change(1);
			result.text = " + 1";
			return result;
		}
	}
	
	public class Result
	{
		public DropType type;
		public int id;
		public string text;
	}
	[Serializable]
	public class SpriteMap
	{
		public DropType type;
		public int id;
		public UnityEngine.Sprite sprite;
	}
	/// <summary>
	/// Paces one rare reward to a single hit per cycle: before the hit, the chance is remaining
	/// hits divided by remaining tries. With max 1, a hit is therefore certain by try maxLength - 1
	/// of the cycle, and a new cycle starts only once tries reaches minLength.
	/// </summary>
	public class SpecialDrop
	{
		public int tries;
		public int good;
		private int minLength = 20;
		private int maxLength = 100;
		/// <summary>
		/// Hits allowed per cycle; the constructor sets only minLength and maxLength, so this field
		/// stays 1.
		/// </summary>
		private int max = 1;
		public SpecialDrop(int minLength, int maxLength)
		{
			this.minLength = minLength;
			this.maxLength = maxLength;
		}
		/// <summary>
		/// Expects at least two entries, tries then good, in the order GamblingToSave.Add writes
		/// them.
		/// </summary>
		public void Load(List<int> data)
		{
			this.tries = data[0];
			this.good = data[1];
		}
		/// <summary>
		/// Worked example for relics (40, 90): the first try has chance 1/89, the 60th has 1/30 and
		/// the 89th has 1/1. After the hit, every try returns false, and the try that brings tries
		/// to 40 or more clears both counters.
		/// </summary>
		public bool GetTry(int seed)
		{
			this.tries++;
			if (this.good >= this.max)
			{
				if (this.tries >= this.minLength)
				{
					this.good = 0;
					this.tries = 0;
				}
				return false;
			}
			float chance = (float)(this.max - this.good) / (this.maxLength - this.tries);
			bool hit = RandomSeed.Get(seed, 0f, 1f) < chance;
			if (hit)
			{
				this.good++;
			}
			return hit;
		}
	}
	public Button button;
	public TextMeshProUGUI red;
	public TextMeshProUGUI green;
	public TextMeshProUGUI blue;
	public TextMeshProUGUI yellow;
	public GameObject resultObj;
	public TextMeshProUGUI amount;
	public Image icon;
	public CraftInvestment investment;
	public List<SpriteMap> sprites;
	private SpecialDrop relicDrop;
	private SpecialDrop coinsDrop;
	private SpecialDrop buffDrop;
	private SpecialDrop getMystDrop;
	private SpecialDrop timeWarpDrop;
	private SpecialDrop attrResetDrop;
	
	Dictionary<DropType, IDrop> drops;
	/// <summary>
	/// Running count of experiments; it seeds every roll and is saved alongside the pacers.
	/// </summary>
	private int totalTries;
	public VariableInt additionalEDust;
	public Action OnExperiment;
	public void Init()
	{
		this.relicDrop = new SpecialDrop(40, 90);
		this.getMystDrop = new SpecialDrop(200, 500);
		this.timeWarpDrop = new SpecialDrop(60, 145);
		this.coinsDrop = new SpecialDrop(7, 13);
		this.buffDrop = new SpecialDrop(15, 19);
		this.attrResetDrop = new SpecialDrop(0, 82);
		this.additionalEDust = new VariableInt(0);
		this.drops = new Dictionary<DropType, IDrop>();
		this.drops.Add(DropType.Relic, new RelicDrop());
		this.drops.Add(DropType.Buff, new BuffDrop());
		this.drops.Add(DropType.EnchantingDust, new DustDrop());
		this.drops.Add(DropType.Coin, new CoinsDrop());
		this.drops.Add(DropType.GetMyst, new GetMystDrop());
		this.drops.Add(DropType.Warp, new TimeWarpDrop());
		this.drops.Add(DropType.AttReset, new AttrResetDrop());
		this.drops.Add(DropType.TrialKey, new KeyDrop());
	}
	private void Awake()
	{
		resultObj.SetActive(false);
		UpdateLabels();
	}
	public void Invest()
	{
		investment.Spend();
		GetReward();
		UpdateLabels();
		if (OnExperiment != null)
		{
			OnExperiment();
		}
	}
	public void UpdateLabels()
	{
		red.text = investment.costRed.ToString();
		green.text = investment.costGreen.ToString();
		blue.text = investment.costBlue.ToString();
		yellow.text = investment.costYellow.ToString();
		Update();
	}
	/// <summary>
	/// Re-checks CheckCost every frame, so the button follows the player's resources even when they
	/// change outside this screen.
	/// </summary>
	void Update()
	{
		this.button.interactable = investment.CheckCost();
	}

	/// <summary>
	/// The else-if chain stops at the first pacer that fires. Pacers further down therefore do not
	/// count a try when an earlier one hits.
	/// </summary>
	void GetReward()
	{
		Result result;
		if (this.relicDrop.GetTry(this.totalTries))
		{
			result = this.drops[DropType.Relic].GetDrop();
		}
		else if (this.getMystDrop.GetTry(this.totalTries))
		{
			result = this.drops[DropType.GetMyst].GetDrop();
		}
		else if (this.timeWarpDrop.GetTry(this.totalTries))
		{
			result = this.drops[DropType.Warp].GetDrop();
		}
		else if (this.coinsDrop.GetTry(this.totalTries))
		{
			result = this.drops[DropType.Coin].GetDrop();
		}
		else if (this.buffDrop.GetTry(this.totalTries))
		{
			result = this.drops[DropType.Buff].GetDrop();
		}
		else if (this.attrResetDrop.GetTry(this.totalTries))
		{
			result = this.drops[DropType.AttReset].GetDrop();
		}
		else
		{
			// Fallback when no pacer fires: about 27.1% of these tries give a trial key and the
			// rest give enchanting dust.
			float keyChance = 0.271f;
			bool givesKey = RandomSeed.Get(this.totalTries, 0f, 1f) < keyChance;
			if (givesKey)
			{
				result = this.drops[DropType.TrialKey].GetDrop();
			}
			else
			{
				result = this.drops[DropType.EnchantingDust].GetDrop();
			}
		}
		// Advanced only after all rolls, so every roll in one call uses the same seed and the next
		// call uses a new one.
		this.totalTries++;
		// Every (type, id) pair a drop can return needs an entry in sprites; otherwise Find yields
		// null and reading sprite throws.
		this.icon.sprite = this.sprites.Find((SpriteMap x) => x.type == result.type && x.id == result.id).sprite;
		this.amount.text = result.text;
		// This extra dust is granted on every experiment, whatever the reward was.
		GameManager.Instance.Craft.GiveEnchantingDust(additionalEDust.ValueInt);
		this.resultObj.SetActive(true);
	}
	public GamblingToSave Save()
	{
		GamblingToSave gamblingToSave = new GamblingToSave();
		gamblingToSave.total = this.totalTries;
		gamblingToSave.Add(DropType.Relic, this.relicDrop.tries, this.relicDrop.good);
		gamblingToSave.Add(DropType.GetMyst, this.getMystDrop.tries, this.getMystDrop.good);
		gamblingToSave.Add(DropType.Warp, this.timeWarpDrop.tries, this.timeWarpDrop.good);
		gamblingToSave.Add(DropType.Coin, this.coinsDrop.tries, this.coinsDrop.good);
		gamblingToSave.Add(DropType.Buff, this.buffDrop.tries, this.buffDrop.good);
		gamblingToSave.Add(DropType.AttReset, this.attrResetDrop.tries, this.attrResetDrop.good);
		return gamblingToSave;
	}
	/// <summary>
	/// A null save starts totalTries and every pacer at zero.
	/// </summary>
	public void Load(GamblingToSave save)
	{
		if (save == null)
		{
			save = new GamblingToSave();
		}
		this.totalTries = save.total;
		this.relicDrop.Load(save.Get(DropType.Relic));
		this.getMystDrop.Load(save.Get(DropType.GetMyst));
		this.timeWarpDrop.Load(save.Get(DropType.Warp));
		this.coinsDrop.Load(save.Get(DropType.Coin));
		this.buffDrop.Load(save.Get(DropType.Buff));
		this.attrResetDrop.Load(save.Get(DropType.AttReset));
	}
	public interface IDrop
	{
		Result GetDrop();
	}
}
/// <summary>
/// Stores the gamble progress: the total try count and, keyed by DropType cast to int, a two-item
/// list holding tries and good.
/// </summary>
public class GamblingToSave
{
	public int total;
	public Dictionary<int, List<int>> data;
	public GamblingToSave()
	{
		this.total = 0;
		this.data = new Dictionary<int, List<int>>();
	}
	/// <summary>
	/// Each key may be added only once; a repeat is logged, and then Dictionary.Add throws
	/// ArgumentException.
	/// </summary>
	public void Add(DustGambling.DropType key, int tries, int good)
	{
		if (this.data.ContainsKey((int)key))
		{
			UnityEngine.Debug.Log("save already contains key " + key);
		}
		List<int> list = new List<int>();
		list.Add(tries);
		list.Add(good);
		this.data.Add((int)key, list);
	}
	/// <summary>
	/// Unknown keys return a fresh [0, 0] list, so a save with no entry for a drop type starts that
	/// pacer from scratch.
	/// </summary>
	public List<int> Get(DustGambling.DropType key)
	{
		if (this.data.ContainsKey((int)key))
		{
			return this.data[(int)key];
		}
		List<int> list = new List<int>();
		list.Add(0);
		list.Add(0);
		return list;
	}
}
