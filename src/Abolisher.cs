/*
 * A hero class whose profit multiplier rises with the spell shards gathered this session. Init
 * builds a neutral profit effect and caches the crafting doll. ApplyEffects sets the multiplier,
 * applies the effect, hooks change events, starts the quotes, forces the pet and swaps building
 * slot 6, and DisableAll undoes each of these. Separately, update recounts equipped gear into
 * class bonus stacks about once a second. Init must run before ApplyEffects, and ApplyEffects
 * before DisableAll, since each uses objects the earlier one creates.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Abolisher : Hero {
	private SimpleEffect effect1;

	private BigNumber bonus_mult;
	private ItemsDoll doll;
	private float timer;

	public override void Init() {
		base.Init();

		NameKey = HeroesNames.Abolisher;
		Name = NameKey.ToString();

		RequedClasses.Add(HeroesNames.Apprentice);

		LevelReq = 85;

		Feature = "Increase profits with the amount of spell shards collected.";
		Description = "The magic of the Realm was something of a mystery to the common people of the Faraway lands, until recently. Some time has passed, and the initial fascination and interest faded, as the rulers started to realize the potential threat of the wizards of the Realm should it ever come to an open conflict. To this end, the secret services began learning the laws behind spellcasting - and how to counter it. The anti-magic corps was born. The Abolishers are their vanguard. Although possessing a talent for magic, they instead hone their skills and tailor their armaments into negating magic, syphoning arcane powers and diminishing a wizard's ability to utilize magic. Their power grows as they steal more and more power from an opponent, and augmenting their gear yields even greater results as it grows ever more impregnable to any magic. They never utilize traditional wizard pets, relying instead on a parasitic creature from the negative plane, known as Doppelganger. By feeding it their life essence, the creature grows stronger, and can adapt to any hazard or threat.";

		Conditions2Unlock.Add (new ConditionUnlockMore("Spell.Shards", "4e6", "Reach spell shards collected "));
		Conditions2Unlock.Add (new ConditionUnlockVariable(Statistic.UnlockedByTiers[3], "8", "Unlock items of at least Epic quality "));
		Conditions2Unlock.Add (new ConditionUnlockVariable(Statistic.EnchantingDustExile, "500", "Collect enchanting dust in this Exile "));

		SpellList = new List <Spells>();
		SpellList.Add(Spells.MagicMissile);
		SpellList.Add(Spells.GemResonance);
		SpellList.Add(Spells.MagicalWeapon);
		SpellList.Add(Spells.ConjureManabeast);
		SpellList.Add(Spells.VoidAutomaton);
		SpellList.Add(Spells.VoidRadiance);
		SpellList.Add(Spells.SyntheticEntity);
		SpellList.Add(Spells.VoidLure);
		SpellList.Add(Spells.RitualOfPower);
		SpellList.Add(Spells.CounterSpell);
		SpellList.Add(Spells.Debilitate);
		SpellList.Add(Spells.MaterialiseDoppelganger);
		SpellList.Add(Spells.NullZone);
		SpellList.Add(Spells.FireWithFire);
		SpellList.Add(Spells.SyphonPower);
		SpellList.Add(Spells.Silence);

		// Starts neutral (add 0, mult 1), so it leaves profit unchanged until update_effect sets
		// the real multiplier.
		effect1 = new SimpleEffect();
		effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
		effect1.target = GameManager.Instance.Profit;
		effect1.add = 0;
		effect1.mult = 1;

		doll = GameManager.Instance.Craft.window.doll;
	}

	public override void ApplyEffects() {
		// Computing the multiplier first means the effect is applied with its real value, not the
		// neutral 1.
		update_effect();
		effect1.Apply ();
		Level.OnChange += update_effect;
		Statistic.ShardsSession.OnChange += update_effect;
		GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;

		if (quotes == null) quotes = new AbolisherQS();
		quotes.Apply ();

		// Outside a challenge, or when the challenge allows pet changes, the pet is forced to
		// Doppelganger and locked until DisableAll unblocks it.
		if (GameManager.Instance.ChallengeManager.ActiveChallenge == null || GameManager.Instance.CurrentPet.AvailableToChange) {
			GameManager.Instance.CurrentPet.SetPet (PetNames.Doppelganger);
			GameManager.Instance.CurrentPet.Block();
		}

		GameManager.Instance.BuildCreator.SetBuilding(6, "Anti-magic Dome");
	}

	public override void DisableAll() {
		// Handlers must be removed from the same objects they were added to, or update_effect
		// keeps firing after this class is switched away.
		Level.OnChange -= update_effect;
		Statistic.ShardsSession.OnChange -= update_effect;
		GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
		effect1.Delete();

		quotes.Disable();

		GameManager.Instance.CurrentPet.Unblock();
		GameManager.Instance.BuildCreator.SetBuilding(6, "Circle Of Power");
	}

	public override void update() {
		// While paused, nothing accrues. Dividing by timeScale turns scaled frame time back into
		// real seconds, so stacks refresh about once per real second at any game speed.
		if (Time.timeScale == 0) return;
		if (timer > 1) {
			recalculate_bonus();
			timer = 0;
		} else {
			timer += Time.deltaTime / Time.timeScale;
		}
	}

	public void update_effect() {
		// When shards times APSpeed is 0, the base is (0 + 1)^0.975 = 1, so the multiplier is 1 +
		// GetBonusMult(). The 0.975 exponent makes it grow slightly slower than linearly with
		// shards.
		bonus_mult = 1d + 1d * (Statistic.ShardsSession.Value * GameManager.Instance.CurrentHero.APSpeed.Value + 1).Pow(0.975) * GetBonusMult();
		effect1.mult = bonus_mult;
		effect1.Update();
	}

	private void recalculate_bonus () {
		Item item;
		
		int cout = 0;
		// Each active equipped item adds four stacks per tier step plus its enchant level; for
		// example, Tier 2 with enchant 3 gives (2 + 1) * 4 + 3 = 15. Empty or inactive slots add
		// nothing, and the total replaces the previous stack count instead of adding to it.
		for (int i = 0; i < doll.Slots.Count; i++) {
			item = doll.Slots[i].Item;
			if (item != null && item.active) {
				cout += (item.Tier + 1) * 4;
				cout += item.Enchant.Level;
			}
		}

		GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(cout);
	}

	public override string Tips_text () {
		StringBuilder s = new StringBuilder();
		s.Append(base.Tips_text());
		
		s.Append("Increase profits by ");
		// Shows the multiplier from the last update_effect call, not a fresh computation.
		s.Append(GetBonusMult(bonus_mult));
		s.AppendLine(". Increases with collected spell shards.");
		
		s.Append (AdditionalDescription());
		return s.ToString();
	}
	public override string Description_text () {
		StringBuilder s = new StringBuilder();

		s.Append("<b>");
		s.Append(Name);
		s.AppendLine("</b>");

		s.AppendLine();
		s.AppendLine("Requires: ");

		if (RequedClasses.Count > 0) {
			s.Append("Class ");
			foreach (HeroesNames r in RequedClasses) {
				s.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(r).Hero.Name);
				s.Append(" ");
			}
		}

		s.AppendLine();
		s.Append("Level ");
		s.AppendLine(LevelReq.ToString());

		// Unlock conditions are listed only while the class is still locked.
		if (!Unlocked) {
			foreach (ConditionUnlock condition in Conditions2Unlock) {
				s.AppendLine (condition.Preview(true));
			}
		}
		
		s.AppendLine();
		s.AppendLine("Increase profits with collected spell shards.");
		
		s.AppendLine();
		s.Append(Description);
		
		return s.ToString();
	}
}
