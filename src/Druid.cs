/*
 * Defines the Druid hero, whose class bonus is a multiplier on summoning-spell efficiency that
 * grows with autoclicks. Init fills the unlock requirements and the spell list and builds effect1,
 * a linear effect on Scrolls.SummoningEfficiency. ApplyEffects computes the multiplier, applies
 * the effect and subscribes update_effect to level, autoclick and ability-power changes, so the
 * multiplier is recomputed whenever any of them moves. DisableAll removes those same subscriptions
 * and the effect. Init must run before ApplyEffects. ApplyEffects must run before DisableAll,
 * which uses the quotes object that ApplyEffects creates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class Druid : Hero {

  /// <summary>
  /// Linear effect on summoning efficiency; update_effect replaces its mult on every recalculation.
  /// </summary>
  private SimpleEffect effect1;

  /// <summary>
  /// Last multiplier computed by update_effect; Tips_text passes this stored value to GetBonusMult
  /// instead of recomputing it.
  /// </summary>
  private BigNumber bonus_mult;

		public Druid():base(){

		}


  public override void Init() {

    base.Init();

    NameKey = HeroesNames.Druid;
    Name = NameKey.ToString();
    RequedClasses.Add(HeroesNames.Apprentice);
    LevelReq = 14;

    Feature = "Increases summoning spells efficiency based on amount of autoclicks. Has access to more summoning spells and upgrades affecting clicks. Focuses on increasing his profits through autoclicks.";
    Description = "Unable to stand by and watch the destruction wrought upon the world, these mages abandon their civilised ways and join the druidic circles deep within the forestlands. They merge with the nature, forming a symbiotic bond with the realm and its creatures. Though free to leave, not one ever did, and slowly they forget their heritage, becoming One with the nature. Druids summon powerful allies and increase Summon efficiency based on autoclicks done.";

    Conditions2Unlock.Add(new ConditionUnlockMore("Click.Total", "2000", "Reach manual clicks ", true));
    Conditions2Unlock.Add(new ConditionUnlockMore("Building.4.Level", "50", "Reach amount of Enchanted Tree ", true));

	    SpellList = new List<Spells>();
	    SpellList.Add(Spells.GemResonance);
	    SpellList.Add(Spells.SpellFocus);
	    SpellList.Add(Spells.ConjureLesserElemental);
	    SpellList.Add(Spells.ConjureGreaterElemental);
	    SpellList.Add(Spells.ConjurePrimalElemental);
	    SpellList.Add(Spells.ConjureManabeast);
	    SpellList.Add(Spells.VoidAutomaton);
	    SpellList.Add(Spells.SyntheticEntity);
	    SpellList.Add(Spells.VoidLure);
	    SpellList.Add(Spells.MagicalWeapon);
     SpellList.Add(Spells.SummonEvergrowingForest);
	    SpellList.Add(Spells.RitualOfPower);
     SpellList.Add(Spells.SummonWoodlandCreatures);    
     SpellList.Add(Spells.SummonGuardianOfTheCanopies);    
     SpellList.Add(Spells.ForceOfNature);    
	    SpellList.Add(Spells.RulesOfNature);
	    SpellList.Add(Spells.VoidRadiance);
	    SpellList.Add(Spells.DeepwoodStalker);
	    SpellList.Add(Spells.SummonCentipedeSwarm);

    // With add 0 and mult 1 the effect starts neutral until update_effect sets the real
    // multiplier.
    effect1 = new SimpleEffect();
    effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
    effect1.target = GameManager.Instance.Scrolls.SummoningEfficiency;
    effect1.add = 0;
    effect1.mult = 1;

  }

  public override void ApplyEffects() {
    // Computed before Apply so the effect enters with the current multiplier instead of the
    // neutral 1.
    update_effect();
    effect1.Apply();

    // These three subscriptions are paired with the removals in DisableAll.
    Level.OnChange += update_effect;
    Statistic.AutoClicks.OnChange += update_effect;
    GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;

    // The quote set is created once and reused on later activations.
    if (quotes == null) {
      quotes = new DruidQS();
    }

    quotes.Apply();

    // Renames building slot 4 while the Druid is active; DisableAll sets it back to Enchanted
    // Tree.
    GameManager.Instance.BuildCreator.SetBuilding(4, "Tree Of Life");

  }

  public override void DisableAll() {


    Level.OnChange -= update_effect;
    Statistic.AutoClicks.OnChange -= update_effect;
    GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;

    effect1.Delete();

    quotes.Disable();
    GameManager.Instance.BuildCreator.SetBuilding(4, "Enchanted Tree");
  }

 public void update_effect(){

   // Multiplier = 1 + 0.15 × (autoclicks × APSpeed / 1000 + 1)^0.75 × GetBonusMult()^0.25. Take
   // 15000 autoclicks, APSpeed 1 and GetBonusMult() at 1: 15 + 1 = 16, and 16^0.75 = 8, so the
   // result is 1 + 0.15 × 8 = 2.2. With no autoclicks the bracket is 1, so the result is 1 + 0.15
   // × GetBonusMult()^0.25 and not exactly 1.
   bonus_mult = 1 + 0.15f * (((float)Statistic.AutoClicks.ValueInt * GameManager.Instance.CurrentHero.APSpeed.Value / 1000 + 1).Pow(0.75f)) * GetBonusMult().Pow(0.25f);

   effect1.mult = bonus_mult;

   effect1.Update();

 }

 public override string Tips_text() {
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    stringBuilder.Append(base.Tips_text());

    stringBuilder.Append("Summoning spells efficiency increase by ");
    stringBuilder.Append(GetBonusMult(bonus_mult));
    stringBuilder.AppendLine(". Increases with autoclicks.");

    stringBuilder.Append(AdditionalDescription());

    return stringBuilder.ToString();
 }
public override string Description_text() {

    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

    stringBuilder.Append("<b>");
    stringBuilder.Append(Name);
    stringBuilder.AppendLine("</b>");
    stringBuilder.AppendLine();

    stringBuilder.AppendLine("Requires: ");
    if (RequedClasses.Count > 0){
                stringBuilder.Append("Class ");
             foreach (var item in RequedClasses) {
                  // Each required class is resolved through the hero panel to print its name,
                  // followed by a space.
                  stringBuilder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(item).Hero.Name);
                  stringBuilder.Append(" ");
             }
    }
    stringBuilder.AppendLine();

    stringBuilder.Append("Level ");
    stringBuilder.AppendLine(LevelReq.ToString());

    // Unlock conditions are listed only while the hero is still locked.
    if (!Unlocked) {
             foreach( ConditionUnlock item in Conditions2Unlock) {
                  stringBuilder.AppendLine(item.Preview(true));
             }
    }

    stringBuilder.AppendLine();
    stringBuilder.AppendLine("Summon efficiency increases with autoclicks.");
    stringBuilder.AppendLine();

    stringBuilder.Append(Description);

    
    return stringBuilder.ToString();

 }
}
