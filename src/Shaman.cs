/*
 * Implements a tier 2 hero whose unlock needs Druid and Necromancer play time, autoclicks and
 * Synthetic Entity casts, and which scales two linear effects. Init builds both effects at a
 * neutral multiplier, one aimed at summoning efficiency and one at the idle bonus. ApplyEffects
 * computes their multipliers, applies them and hooks update_effect to the session time counter so
 * they are recomputed as time passes; it also starts the quote system and renames three buildings.
 * DisableAll undoes each of those steps, and the text methods report the cached multipliers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using System.Text;
using Newtonsoft.Json;

public class Shaman : Hero
{
    /// <summary>
    /// effect1 and bonus_mult drive summoning efficiency, and effect2 and bonus_mult2 drive the
    /// idle bonus. The BigNumber fields keep the last computed multipliers so Tips_text can show
    /// them without recomputing.
    /// </summary>
    SimpleEffect effect1;
    BigNumber bonus_mult;

    SimpleEffect effect2;
    BigNumber bonus_mult2;

    public Shaman() : base()
    {
        
    }
    #region inits
    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Shaman;
        Name = NameKey.ToString();

        RequedClasses.Add(HeroesNames.Druid);
		RequedClasses.Add(HeroesNames.Necromancer);

        LevelReq = 100;
        Feature = "Increases idle bonus with time spent idle and summon effiency with amount of autoclicks performed.";
        Description = "Folk tales tell of mysterious sorcerers that live in the deepest forests and swamps, performing obscure rituals and summoning various abominations. A Shaman fits the description quite closely. Their origins differ, some secluding themselves from Druid societies, seeing death as an aspect of nature equal to life, while others come steering away from pure Necromancers' practices, realising the importance of maintaining life as a source of sustenance for their neverending service of death. They despise both factions, believing druids do not understand the true balance of nature, and necromancers - not realising that they're too single-minded in their pursuits. Shamans both cultivate life and take it at will, twisting souls and essence or bolstering them in time of need. A Shaman can both spare a village or poison a city, should she see it fit for the greater balance. They have control over nature similar to a Druid, but tend to call upon the help of more sinister and devious creatures - venomous insects, snakes and other vermin, combining them with their undead or zombified servants, terrorizing their foes before finally killing them.";
        Tier = 2;

        // The threshold is in seconds: 7200 is two hours, matching the shown label.
        Conditions2Unlock.Add(new ConditionUnlockMore("Time." + HeroesNames.Druid.ToString(), "7200", "Time played as Druid more than 2h ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Time." + HeroesNames.Necromancer.ToString(), "7200", "Time played as Necromancer more than 2h ", true));


        Conditions2Unlock.Add(new ConditionUnlockMore("Click.AutoTotal", "100000", "Reach autoclicks ", true));
        Conditions2Unlock.Add(new ConditionUnlockSpellUse(Spells.SyntheticEntity,"30", "Use Synthetic Entity ",true));



        SpellList = new List<Spells>();
        SpellList.Add(Spells.SpellFocus);
		SpellList.Add(Spells.GemResonance);
        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.ConjureManabeast);
        SpellList.Add(Spells.VoidAutomaton);
        SpellList.Add(Spells.SyntheticEntity);
        SpellList.Add(Spells.VoidLure);
        SpellList.Add(Spells.VoidRadiance);
        SpellList.Add(Spells.MagicalWeapon);
		SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.Empower);
        SpellList.Add(Spells.SummonEvergrowingForest);
		SpellList.Add(Spells.SummonGuardianOfTheCanopies);
        SpellList.Add(Spells.ForceOfNature);
        SpellList.Add(Spells.RulesOfNature);
        SpellList.Add(Spells.DeepwoodStalker);
        SpellList.Add(Spells.SummonCentipedeSwarm);
        SpellList.Add(Spells.SummonUnholyAvatar);
        SpellList.Add(Spells.DreadedScriptOfHarvest);
        SpellList.Add(Spells.Nightfall);
        SpellList.Add(Spells.VoraciousPlague);
        SpellList.Add(Spells.PlagueZombie);
        SpellList.Add(Spells.SummonSpiderSwarm);

        // Both effects start with add 0 and mult 1, so they change nothing until update_effect
        // sets real multipliers. Init must run before ApplyEffects, which uses these objects.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Scrolls.SummoningEfficiency;
        effect1.add = 0;
        effect1.mult = 1;

        effect2 = new SimpleEffect();
        effect2.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect2.target = GameManager.Instance.Idle.IdleBonus;
        effect2.add = 0;
        effect2.mult = 1;
    }
    #endregion
    #region Apply
    public override void ApplyEffects()
    {
        // Multipliers are computed before Apply so the effects start from current statistics
        // rather than from the neutral 1 set in Init.
        update_effect();

        effect1.Apply();
        effect2.Apply();

        // After this subscription, every change of the session time counter recomputes both
        // multipliers, so autoclick and play-time gains reach the effects without a separate
        // timer. DisableAll removes the same handler.
        Statistic.TimeSession.OnChange += update_effect;
        // The quote system is created once and reused on later applications of this class.
        if(quotes == null)
        {
            quotes = new ShamanQS();
        }
        quotes.Apply();
        GameManager.Instance.BuildCreator.SetBuilding(2, "Forbidden Tome");
        GameManager.Instance.BuildCreator.SetBuilding(4, "Tree Of Life");
        GameManager.Instance.BuildCreator.SetBuilding(5, "Witching Cauldron");

    }
    public override void DisableAll()
    {
        // Unsubscribing first stops update_effect from touching the effects after they are
        // deleted. The building names set below are the ones ApplyEffects replaced.
        Statistic.TimeSession.OnChange -= update_effect;
        effect1.Delete();
        effect2.Delete();
        quotes.Disable();
        GameManager.Instance.BuildCreator.SetBuilding(2, "Grimoire");
        GameManager.Instance.BuildCreator.SetBuilding(4, "Enchanted Tree");
        GameManager.Instance.BuildCreator.SetBuilding(5, "Alchemy Desk");

    }
    #endregion
    public void update_effect()
    {
        // The summoning multiplier grows with autoclicks scaled by APSpeed. Example with APSpeed 1
        // and GetBonusMult() at 1: 100000 autoclicks give (100 + 1)^0.85 ≈ 50.6, times 0.0075 ≈
        // 0.38, so bonus_mult ≈ 1.38. With no autoclicks it is 1.0075.
        bonus_mult = 1 + 0.0075f * (Statistic.AutoClicks.ValueInt * GameManager.Instance.CurrentHero.APSpeed.Value / 1000f + 1).Pow(0.85f) * GetBonusMult().Pow(0.175f);
        effect1.mult = bonus_mult;
        effect1.Update();

        // The idle multiplier grows with played plus skipped time in hours, through a log10 raised
        // to 3.2. Example with APSpeed 1 and GetBonusMult() at 1: two hours give log10(3) + 1 ≈
        // 1.477, which to the 3.2 is ≈ 3.48, times 0.02 ≈ 0.07, so bonus_mult2 ≈ 1.07. At zero
        // time it is 1.02.
        bonus_mult2 = 1 + 0.02f * Math.Pow(((GameManager.Instance.CurrentHero.PlayedTime.ValueInt + GameManager.Instance.CurrentHero.SkipedPlayedTime.ValueInt) * GameManager.Instance.CurrentHero.APSpeed.Value / 3600f + 1).Log10() + 1, 3.2f) * GetBonusMult().Pow(0.35f);
        effect2.mult = bonus_mult2;
        effect2.Update();
    }
    #region text
    
    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());

        sb.Append("Summoning spells efficiency increase by ");
        // Shows the multipliers cached by the last update_effect call rather than freshly computed
        // ones.
        sb.Append(GetBonusMult(bonus_mult));
        sb.AppendLine(". Increases with autoclicks.");

        sb.Append("Idle profit bonus increased by ");
        sb.Append(GetBonusMult(bonus_mult2));
        sb.AppendLine(". Increases over time.");

        sb.Append(AdditionalDescription());

        return sb.ToString();
    }

    public override string Description_text()
    {

        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(Name);
        sb.Append("</b>");
        sb.AppendLine();
        sb.AppendLine();


        sb.AppendLine("Requires: ");

        if (RequedClasses.Count > 0)
        {
            sb.Append("Class ");
            // Class names are written only when there are at least two required classes, joined by
            // slashes, as in Druid / Necromancer.
            if (RequedClasses.Count > 1)
            {
                sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[0]).Hero.Name);
                for (int i = 1; i < RequedClasses.Count; i++)
                {
                    sb.Append(" / ");
                    sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[i]).Hero.Name);
                }
            }

        }
        sb.AppendLine();
        sb.Append("Level ");
        sb.AppendLine(LevelReq.ToString());

        // Unlock conditions are listed with their Preview text only while the class is still
        // locked.
        if (!Unlocked)
        {
            foreach(ConditionUnlock c in Conditions2Unlock)
            {
                sb.AppendLine(c.Preview());
            }
        }
        sb.AppendLine();
        sb.AppendLine("Summon efficiency increases with autoclicks.");
        sb.AppendLine("Idle profit bonus increase over time.");
        sb.AppendLine();
        sb.Append(Description);

        return sb.ToString();
    }
    #endregion
}
