/*
 * Runs a hero class that requires Voidmancer and Exorcist and takes over the Exorcist's MegaClick
 * and counter to build up Hallowed Click charges over time. ApplyEffects sets up two profit
 * multipliers, event handlers, renamed buildings and a listener for upgrade "395". DisableAll
 * undoes those same steps, so any change to one needs a matching change to the other. Each frame,
 * update advances a timer and adds either a charge or, once the pool is full, a class bonus stack.
 * update_effect then recomputes both multipliers from stacks, ability-power speed and collected
 * and spawned Void Entities. HereticQS picks quotes on casts, Void collections and mega clicks.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using UnityEngine;
// Class for Heretic hero
public class Heretic : Hero
{
	/// <summary>
	/// Multiplier on the orb's click profit. Each update_effect call replaces its mult with
	/// bonus_mult.
	/// </summary>
	private SimpleEffect effect1;
	private BigNumber bonus_mult;
	
	/// <summary>
	/// Multiplier on overall profit. Each update_effect call replaces its mult with bonus_mult2.
	/// </summary>
	private SimpleEffect effect2;
	private BigNumber bonus_mult2;

	/// <summary>
	/// Seconds built up toward the next charge. ApplyEffects sets it to 0, and it drops by one
	/// charge time whenever a charge or stack is granted, so the leftover carries over.
	/// </summary>
	private float timer;
	/// <summary>
	/// Looked up in Init only so that its mc and counter can be taken over. Charge state and the
	/// counter display are therefore the same objects the Exorcist uses.
	/// </summary>
	private Exorcist exorcist;
	public MegaClick mc;
	private MegaClicksCounter counter;

	public Heretic() { }

	public override void Init()
	{
		base.Init();

		NameKey = HeroesNames.Heretic;
		Name = NameKey.ToString();
		RequedClasses.Add(HeroesNames.Voidmancer);
		RequedClasses.Add(HeroesNames.Exorcist);
		LevelReq = 105;
		Feature = "Slows Void Mana degeneration speed and grows in power with Void Entities collected. Has access to more void-related upgrades and spells targeted at gaining more Void Mana and spawning more Void Entities. Grows in power when there are full Void Traps available. Hallowed Clicks - special clicks accumulating over time and through certain spells. They yield much more than manual clicks and autoclicks, benefiting from a bonus, calculated through Void Mana per Entity, Void Power and autoclick profit.";
		Description = "Heresy is not unknown among the followers of the Church of the Seventh, and delving into secrets of the Void is one of the ultimate sins. As an Exorcist studies his nemesis, he slowly begins to understand it - or rather, loses his understanding of how the world can work the way it does. For those who didn't allow their faith to completely blind them, this becomes a moment of reckoning - they learn that their power hasn't waned despite their harnessing the Void energies. Their faith is constantly tested, their ties with the Church now forever severed - for the price of this treason is death. They travel Realm and Void in solitude, either seeking redemption through their deeds or a more deep meaning to the unsolvable paradox of their existence. Still loathing the destructive servants of the Void, they now hate their former masters and brothers as well, for their lies and their blindness to the truth. As the Void twists and perverts their very existence, even the laws of time and causality become blurred, for some Heretics can only be described as former Voidmancers - a seemingly impossible feat. The Heretic combines the powers of the Void with the power of the Seventh Star's faith into a devastating combination, ever striving to preserve their sanity and humanity, while delving deeper and deeper into the Void. The limits of Exorcists no longer apply to them, nor does their martial prowess grow any less potent. Always alone save for their spiritual minions, they destroy anything and anyone standing between them and new revelations.";
		Tier = 2;

		Conditions2Unlock.Add(new ConditionUnlockMore("Time.Voidmancer", "7200", "Time played as Voidmancer more than 2h ", true));
		Conditions2Unlock.Add(new ConditionUnlockMore("Time.Exorcist", "7200", "Time played as Exorcist more than 2h ", true));
		Conditions2Unlock.Add(new ConditionUnlockMore("VoidMana.Collect", "100", "Collect Void Entities ", true));
		Conditions2Unlock.Add(new ConditionUnlockMore("Click.Total", "3000", "Reach manual clicks ", true));
		
		// Precondition: the hero panel must already hold an Exorcist entry of type Exorcist, or
		// the cast gives null and the next line throws.
		exorcist = GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Exorcist] as Exorcist;
		mc = exorcist.mc;
		counter = exorcist.counter;

		SpellList = new List<Spells>();
		SpellList.Add(Spells.GemResonance);
		SpellList.Add(Spells.SpellFocus);
		SpellList.Add(Spells.RitualOfPower);
		SpellList.Add(Spells.Empower);
		// Conjuration
		SpellList.Add(Spells.ConjureLesserElemental);
		SpellList.Add(Spells.ConjureGreaterElemental);
		SpellList.Add(Spells.ConjurePrimalElemental);
		SpellList.Add(Spells.ConjureManabeast);
		SpellList.Add(Spells.VoidLure);
		SpellList.Add(Spells.VoidAutomaton);
		SpellList.Add(Spells.SyntheticEntity);
		SpellList.Add(Spells.VoidRadiance);
		// Summoning
		SpellList.Add(Spells.Smite);
		SpellList.Add(Spells.HolyFervor);
		SpellList.Add(Spells.HallowedWritings);
		SpellList.Add(Spells.DivineAlly);
		SpellList.Add(Spells.TemplarBrothers);
		// Evocation
		SpellList.Add(Spells.Relentlessness);
		SpellList.Add(Spells.PowerOfSacrifice);
		SpellList.Add(Spells.SpiritOfValor);
		SpellList.Add(Spells.BattleTrance);
		SpellList.Add(Spells.Voidbolt);
		SpellList.Add(Spells.VoidSyphon);
		SpellList.Add(Spells.SummonWingedNight);
		SpellList.Add(Spells.RealityWarping);
		SpellList.Add(Spells.VoidElemental);
		SpellList.Add(Spells.VoidforgedArmaments);

		// Both effects are created here but only take effect in ApplyEffects, after
		// recalculate_bonus has set their multipliers.
		effect1 = new SimpleEffect(GameManager.Instance.Orb.click_profit); // * bonus_mult
		effect2 = new SimpleEffect(GameManager.Instance.Profit); // * bonus_mult
	}

	/// <summary>
	/// Runs on every upgrade purchase. For ID "395" it unsubscribes itself first, so VoidPrison is
	/// appended only once. It then has the spell book rebuild its spell set.
	/// </summary>
	private void CheckVP(Upgrade upgrade)
	{
		if (upgrade.ID == "395")
		{
			GameManager.Instance.UpgradeManager.on_buy_upgrade -= CheckVP;
			SpellList.Add(Spells.VoidPrison);
			GameManager.Instance.SpellBook.ChangeSpellSet();
		}
	}
	
	/// <summary>
	/// Installed as mc.onMega. It removes either every charge (super) or the amount mc.GetHC
	/// returns, refreshes the counter text, offers a Special quote and adds the spent count to
	/// HCTotal.
	/// </summary>
	private void SpendMega(bool super = false)
	{
		int mc_spend = super ? mc.megaCharges.ValueInt : mc.GetHC();
		mc.megaCharges.Change(-mc_spend);
		update_counter();
		quotes.onSpecial();
		Statistic.Change(Statistic.HCTotal, new BigNumber(mc_spend));
	}

	/// <summary>
	/// Experience is starting_exp - 101 plus a base term times four log factors for clicks, casts,
	/// session mana and collected entities with class stacks. Example with every statistic at zero:
	/// the base term is 1^0.855 + 100 = 101 and each log factor is 1, so experience equals
	/// starting_exp.
	/// </summary>
	protected override void RecalculateExp(double starting_exp, double boost)
	{
		experience.SetValue(new BigNumber(starting_exp - 101)
			+ ((new BigNumber(Statistic.TotalBuildings.ValueInt) * GameManager.Instance.CurrentHero.ExpManaSources.Value + new BigNumber(1)).Pow(0.855f) + new BigNumber(100))
			* new BigNumber(Math.Log10((Statistic.Clicks.ValueInt + Statistic.AutoClicks.ValueInt) * boost + 1) + 1)
			* new BigNumber(Math.Log(Statistic.CastSpell.ValueInt * boost + 1) / 4 + 1)
			* new BigNumber((Statistic.ManaSession.Value + new BigNumber(1)).Log10() + 1)
			* new BigNumber(Math.Log((Statistic.ClickableCollect.ValueInt + GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToUlong()) * boost + 1) / 2.0 + 1) );
	}

	/// <summary>
	/// Order matters here. Stacks are cleared before recalculate_bonus, the counter must exist
	/// before update_counter, and the multipliers are computed before either effect is applied.
	/// </summary>
	public override void ApplyEffects()
	{
		timer = 0;

		// A fresh activation starts with no excess Hallowed Clicks; DisableAll clears the stacks
		// again.
		GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(new BigNumber(0));
		
		// The counter is built from the "mega_clicks" resource only when the Exorcist has none; an
		// existing one is just shown again.
		if (counter == null)
		{
			counter = UnityEngine.Object.Instantiate<MegaClicksCounter>(Resources.Load<MegaClicksCounter>("mega_clicks"));
			GameManager.JoinTip(counter, counter.ShowTip, counter.HideTip);
			counter.transform.SetParent(GameManager.Instance.CurrentHero.transform);
			counter.transform.localPosition = new Vector3(-40, -110, 0);
			counter.transform.localScale = Vector3.one;
			
			counter.hero = mc;
		}
		else
			counter.gameObject.SetActive(true);
		update_counter();
		// DisableAll sets this back to 1.
		GameManager.Instance.VoidManaManager.SetDiminish(0.5f);

		recalculate_bonus();
		update_effect();

		// Both mega void scalings switch to "Pow" with add 1 and mult 0.5. DisableAll restores
		// "Linear" with add 0 and mult 1.
		mc.mega_void_amount.effect = GameContext.GetEffect("Pow");
		mc.mega_void_amount.add = new BigNumber(1);
		mc.mega_void_amount.mult = new BigNumber(0.5);
		mc.mega_void_power.effect = GameContext.GetEffect("Pow");
		mc.mega_void_power.add = new BigNumber(1);
		mc.mega_void_power.mult = new BigNumber(0.5);
		mc.Activate();
		// Plain assignment: this replaces whatever handler mc.onMega held before.
		mc.onMega = SpendMega;

		effect1.Apply();
		// Level, ability power, autoclick profit, collected entities and active spawns all feed
		// recalculate_bonus, so a change in any of them re-runs update_effect.
		Level.OnChange += update_effect;
		GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;
		GameManager.Instance.Orb.autoclick_profit.OnChange += update_effect;
		// Paired with Change(0, 2) in DisableAll; keep the two arguments consistent.
		GameManager.Instance.VoidManaManager.Decrease.Change(new BigNumber(0), new BigNumber(0.5));
		Statistic.ClickableCollect.OnChange += update_effect;
		GameManager.Instance.BonusSpawner.OnChangeActive += update_effect;

		effect2.Apply();
		
		if (quotes == null)
		{
			quotes = new HereticQS();
		}
		quotes.Apply();

		// Slots 1, 2 and 7 get Heretic names; DisableAll puts back the default names.
		GameManager.Instance.BuildCreator.SetBuilding(1, "Soul Shard");
		GameManager.Instance.BuildCreator.SetBuilding(2, "Libram");
		GameManager.Instance.BuildCreator.SetBuilding(7, "Voidgate");
		
		GameManager.Instance.UpgradeManager.on_buy_upgrade += CheckVP;
	}
	
	/// <summary>
	/// After loading, scans the active upgrades for "395" and runs CheckVP once, so VoidPrison is
	/// restored without buying the upgrade again.
	/// </summary>
	public override void PostLoad()
	{
		List<Upgrade> upgrades = GameManager.Instance.UpgradeManager.ActiveUpgradeList;

		for (int i = 0; i < upgrades.Count; i++)
		{
			if (upgrades[i].ID == "395")
			{
				CheckVP(upgrades[i]);
				break;
			}
		}
	}

	/// <summary>
	/// Reverses ApplyEffects step by step: scalings, diminish, counter visibility, subscriptions,
	/// effects, quotes, stacks and building names.
	/// </summary>
	public override void DisableAll()
	{
		mc.Disable();
		mc.mega_void_amount.effect = GameContext.GetEffect("Linear");
		mc.mega_void_amount.add = new BigNumber(0);
		mc.mega_void_amount.mult = new BigNumber(1);
		mc.mega_void_power.effect = GameContext.GetEffect("Linear");
		mc.mega_void_power.add = new BigNumber(0);
		mc.mega_void_power.mult = new BigNumber(1);
		GameManager.Instance.VoidManaManager.SetDiminish(1);
		counter.gameObject.SetActive(false);

		Level.OnChange -= update_effect;
		GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
		GameManager.Instance.Orb.autoclick_profit.OnChange -= update_effect;
		Statistic.ClickableCollect.OnChange -= update_effect;
		GameManager.Instance.BonusSpawner.OnChangeActive -= update_effect;

		effect1.Delete();
		GameManager.Instance.VoidManaManager.Decrease.Change(new BigNumber(0), new BigNumber(2));

		effect2.Delete();

		quotes.Disable();
		
		// пусть будут статические для остальных классов и локальные для херетика
		GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(new BigNumber(0));

		GameManager.Instance.BuildCreator.SetBuilding(1, "Mana Gem");
		GameManager.Instance.BuildCreator.SetBuilding(2, "Grimoire");
		GameManager.Instance.BuildCreator.SetBuilding(7, "Dimensional Rift");
		GameManager.Instance.UpgradeManager.on_buy_upgrade -= CheckVP;
	}

	/// <summary>
	/// Per-frame tick. Example with chargeTime 10, megaMaxCharges 5, 5 charges and timer 10.2:
	/// timer becomes 0.2 and, because the pool is full, ClassBonusStacks gains 1 instead of a
	/// charge.
	/// </summary>
	public override void update()
	{
		// At most one charge or stack is granted per frame, even if the timer holds several charge
		// times.
		if (new BigNumber((double)timer) >= mc.chargeTime.Value)
		{
			timer -= (float)mc.chargeTime.Value.ToDouble();
			
			if (mc.megaCharges.ValueInt < mc.megaMaxCharges.ValueInt)
				mc.megaCharges.Change(1);
			else
			{
				GameManager.Instance.CurrentHero.ClassBonusStacks.Change(new BigNumber(1));
				update_effect();
			}
		}
		
		// Charges above the maximum, from any source, become stacks. With 7 charges and a maximum
		// of 5, 2 stacks are added and charges drop to 5.
		if (mc.megaCharges.ValueInt > mc.megaMaxCharges.ValueInt)
		{
			GameManager.Instance.CurrentHero.ClassBonusStacks.Change(new BigNumber(mc.megaCharges.ValueInt - mc.megaMaxCharges.ValueInt));
			mc.megaCharges.SetValue(mc.megaMaxCharges.ValueInt);
			
			// стаки могут растратиться, надо будет пересчитать бонусы
			update_effect();
		}

		// The fill fraction is taken before deltaTime is added, so it stays within the current
		// charge period.
		counter.SetFiller(timer / (float)mc.chargeTime.Value.ToDouble());
		update_counter();
		timer += Time.deltaTime;
	}

	/// <summary>
	/// Recomputes both multipliers first, then pushes them into the effects. It is also what every
	/// subscribed event triggers.
	/// </summary>
	public void update_effect()
	{
		recalculate_bonus();
		
		effect1.mult = bonus_mult;
		effect1.Update();
		
		effect2.mult = bonus_mult2;
		effect2.Update();
	}

	private void update_counter()
	{
		counter.SetCont(mc.megaCharges.ValueInt.ToString() + "/" + mc.megaMaxCharges.ValueInt.ToString());
	}

	/// <summary>
	/// Created once as a static delegate and reused by every recalculate_bonus call.
	/// </summary>
	private static readonly Predicate<BonusClickable> isSpawned = delegate (BonusClickable x) { return x.isSpawned; };
	
	private void recalculate_bonus()
	{
		// bonus_mult = 1 + 1e-7 × (stacks × APSpeed / 1500)^0.9 × GetBonusMult()^0.5. With zero
		// stacks it is exactly 1.
		bonus_mult = 1 + 0.0000001f* (GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 1500).Pow(0.9f) * GetBonusMult().Pow(0.5f);
		// Counts spawned clickables, capped at 4.
		int vt_spawned = Mathf.Clamp(GameManager.Instance.BonusSpawner.Clickables.FindAll(isSpawned).Count, 0, 4);
		// The increase scales with the square of the spawned count. Zero spawned gives 1, and 4
		// spawned gives 16 times the increase of 1 spawned.
		bonus_mult2 = 1 + 0.0000001f* (Statistic.ClickableCollect.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 100f + 1).Pow(0.75f) * vt_spawned * vt_spawned * GetBonusMult().Pow(0.5f);
	}

	/// <summary>
	/// Shows the multipliers from the most recent recalculate_bonus call, not freshly computed
	/// ones.
	/// </summary>
	public override string Tips_text()
	{
		var sb = new StringBuilder();
		sb.Append(base.Tips_text());
		sb.Append("Click profit increase by ");
		sb.Append(GetBonusMult(bonus_mult));
		sb.Append(". Increases with character level and with excess Hallowed Clicks (generated when the Hallowed Click pool is full, total gained ");
		sb.Append(GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToReadableString("F0"));
		sb.AppendLine(").");
		sb.Append("Increase profits by ");
		sb.Append(GetBonusMult(bonus_mult2));
		sb.AppendLine(". Increases with collected Void Entities and amount of uncollected Void Entities available.");
		sb.Append("Has reduced void profits. Drastically reduces Void Mana degeneration rate.");
		sb.Append(AdditionalDescription());
		return sb.ToString();
	}

	/// <summary>
	/// Builds the rich-text panel: bold name, required classes, level, unlock condition previews
	/// while locked, a summary, then the lore Description.
	/// </summary>
	public override string Description_text()
	{
		var sb = new StringBuilder();

		sb.Append("<b>");
		sb.Append(Name);
		sb.AppendLine("</b>");
		sb.AppendLine();
		sb.AppendLine("Requires: ");
		if (RequedClasses.Count > 0) {
			sb.Append("Class ");
			if (RequedClasses.Count > 1)
			{
				// Required class names are joined with " / ", looked up through the hero panel.
				sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[0]).Hero.Name);
				for (int i = 1; i < RequedClasses.Count; i++)
				{
					sb.Append(" / ");
					sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[i]).Hero.Name);
				}
			}
			// ниче не печатаю на этом месте, нету заранее определенных условий, кроме 2х классов
		}		
		sb.AppendLine();
		sb.Append("Level ");
		sb.AppendLine(LevelReq.ToString());

		// не открытое отображаем  условия получения
		if (!Unlocked)
		{
			// Each condition previews its own progress text on its own line.
			foreach (ConditionUnlock con in Conditions2Unlock)
			{
				sb.AppendLine(con.Preview(true));
			}
		}
		
		sb.AppendLine();

		sb.AppendLine("Profits are increased according to amount of Void Entities captured and Void Traps active. Void mana degeneration drastically reduced.");
		sb.AppendLine("Increase click profit. Have Hallowed Clicks. Have reduced void profits.");
		sb.AppendLine();
		sb.Append(Description);

		return sb.ToString();
	}
}
/// <summary>
/// Quote sets keyed by trigger. Apply subscribes to casts, Void collections and the orb's mega
/// event and shows a Choose quote; Disable removes those same three subscriptions.
/// </summary>
public class HereticQS : QuotesSystem
{

	public HereticQS()
	{
		HeroQuotes heroQuotes = new HeroQuotes();
		heroQuotes.Add("My journey is only beginning.");
		heroQuotes.Add("Only the Void knows the answers.");
		heroQuotes.Add("I shall walk between Heaven and Hell.");
		Add(QuoteTrigger.Choose, heroQuotes);

		heroQuotes = new HeroQuotes();
		heroQuotes.Add("A new revelation.");
		heroQuotes.Add("My faith is unbroken.");
		heroQuotes.Add("Unimaginable power.");
		heroQuotes.Add("Void empowers me.");
		Add(QuoteTrigger.LevelUp, heroQuotes);

		heroQuotes = new HeroQuotes();
		heroQuotes.Add("Bless this blade, oh Seventh, for it seeks the truth.");
		heroQuotes.Add("This power... Must... contain it...");
		heroQuotes.Add("None shall stand in my way.");
		Add(QuoteTrigger.CastInca, heroQuotes);

		heroQuotes = new HeroQuotes();
		heroQuotes.Add("A power to be harnessed.");
		heroQuotes.Add("What secrets do you hide?");
		Add(QuoteTrigger.Void, heroQuotes);

		heroQuotes = new HeroQuotes();
		heroQuotes.Add("Out of my way!");
		heroQuotes.Add("Come feel the bite of my sword!");
		heroQuotes.Add("You will die this day!");
		heroQuotes.Add("You shall fall!");
		Add(QuoteTrigger.Special, heroQuotes);

		heroQuotes = new HeroQuotes();
		heroQuotes.Add("Aid me, oh mighty spirit.");
		heroQuotes.Add("Aid me, for I command you.");
		heroQuotes.Add("Destroy those who stand in my way.");
		Add(QuoteTrigger.CastSumm, heroQuotes);
	}
	
	public override void Apply()
	{
		GameManager.Instance.Scrolls.OnCast += onCast;		
		GameManager.Instance.BonusSpawner.OnCollect += onVoid;
		GameManager.Instance.Orb.OnMega += onSpecial;
		
		ShowRandom(QuoteTrigger.Choose);
	}

	public override void Disable()
	{
		GameManager.Instance.Scrolls.OnCast -= onCast;	
		GameManager.Instance.BonusSpawner.OnCollect -= onVoid;
		GameManager.Instance.Orb.OnMega -= onSpecial;
	}

    /// <summary>
    /// Summoning quotes are offered only for TemplarBrothers or DivineAlly, passing 0.25 to
    /// GetRandom.
    /// </summary>
    public override void onCast(Spell sp)
    {
        if (sp.Type == SpellTypeGroup.Summoning)
        {
			if (sp.NameKey == Spells.TemplarBrothers || sp.NameKey == Spells.DivineAlly)
			{
				GetRandom(QuoteTrigger.CastSumm, 0.25f);
			} 
        }
		else if (sp.Type == SpellTypeGroup.Incantation)
		{
            // For incantations, counts active scrolls that hold a spell; a quote is offered only
            // when more than two qualify.
            int withSpell = 0;
            foreach (Scroll sc in GameManager.Instance.Scrolls.Scrolls)
            {
                if (sc.spell != null && sc.active) { 
                    withSpell++;
                }
            }
            
            if (withSpell > 2) {
                GetRandom(QuoteTrigger.CastInca, 0.35f);
            }
            
		}
    }

    public override void onLevelUp()
    {
        GetRandom(QuoteTrigger.LevelUp, 1f); 
    }
    
    /// <summary>
    /// Reached both through Orb.OnMega and directly from Heretic.SpendMega.
    /// </summary>
    public override void onSpecial()
    {
        GetRandom(QuoteTrigger.Special, 0.05f); 
    }
    
    public override void onVoid()
    {
        GetRandom(QuoteTrigger.Void, 0.25f); 
    }
}
