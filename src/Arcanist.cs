/*
 * Runs the Arcanist class, unlocked from Apprentice at level 24. Its single effect multiplies
 * profit by a bonus that grows with the number of spells cast. ApplyEffects computes it, applies
 * the effect and recomputes it on level, cast-count and ability-power changes. DisableAll removes
 * these hooks and the effect and restores the building label.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Arcanist : Hero
{
    private SimpleEffect effect1;
    private BigNumber bonus_mult;
    
    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Arcanist;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Apprentice);
        LevelReq = 24;
        Feature = "Increase profits with amount of spells cast. Focuses on gaining more shards and increasing profits through his spells and upgrades.";
        Description = "While humanity tears apart into service of various forces and descends into oblivion, the Arcanist stands as the last beacon for humanity. " +
            "Holding his human nature as a symbol of pride, these mages augment their abilities with numerous spells and incantations beyond the limits of any mortal, " +
            "which makes them more than a match for any opponent. Arcanist produces spell shards at increased rate and grows in power with the number of spells cast.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.SpellCast", "500", "Reach cast spell "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Spell.Shards", "250000", "Reach spell shards collected "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Building.1.Level", "500", "Reach amount of Mana Gem "));

        SpellList = new List<Spells>();
        SpellList.Add(Spells.MagicMissile);
        SpellList.Add(Spells.GemResonance);
        SpellList.Add(Spells.LightningBolt);
        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.ConjureManabeast);
        SpellList.Add(Spells.VoidAutomaton);
        SpellList.Add(Spells.SyntheticEntity);
        SpellList.Add(Spells.VoidLure);
        SpellList.Add(Spells.SpellStaffOfChamaon);
        SpellList.Add(Spells.KarnaphensSpellshroud);
        SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.RadiantPools);
        SpellList.Add(Spells.JAMissileStorm);
        SpellList.Add(Spells.VoidRadiance);
        SpellList.Add(Spells.ArcaneInfusion);

        // Starts as a neutral linear multiplier on profit until update_effect runs.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Profit;
        effect1.@add = 0d;
        effect1.mult = 1d;
    }

    public override void ApplyEffects()
    {
        // The bonus is computed before Apply so the effect enters with the current value. Each
        // subscription below has a matching removal in DisableAll.
        update_effect();
        effect1.Apply();
        Level.OnChange += update_effect;
        Statistic.CastSpell.OnChange += update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;
        
        if (quotes == null)
        {
			quotes = new ArcanistQS();
		}
		quotes.Apply();
        // Relabels building slot 3 while the class is active; DisableAll restores the old label.
        GameManager.Instance.BuildCreator.SetBuilding(3, "Arcanaspring");
    }

    public override void DisableAll()
    {
        Level.OnChange -= update_effect;
        Statistic.CastSpell.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
        effect1.Delete();
        quotes.Disable();
        GameManager.Instance.BuildCreator.SetBuilding(3, "Spell Fountain");
    }

    public void update_effect()
    {
        // Example: with 3000 spells cast and APSpeed 1, 3000/1000+1 = 4 and 4^0.7 ≈ 2.64. Then
        // 0.15·2.64 ≈ 0.40, so the multiplier is 1 + 0.40·GetBonusMult().
        bonus_mult = 1d + 0.15f * (Statistic.CastSpell.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 1000d + 1.0).Pow(0.7) * GetBonusMult();
        effect1.mult = bonus_mult;
        effect1.Update();
    }
    
    public override string Tips_text()
    {
        StringBuilder tips = new StringBuilder();
        tips.Append(base.Tips_text());
        tips.Append("Increase profits by ");
        tips.Append(GetBonusMult(bonus_mult));
        tips.AppendLine(". Increases with spells cast.");
        tips.Append(AdditionalDescription());
        return tips.ToString();
    }
    
    public override string Description_text()
	{
        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
		sb.Append(Name);
		sb.AppendLine("</b>");
        sb.AppendLine();
        sb.AppendLine("Requires: ");
        // Each required class is named through the hero panel. Unlock conditions are listed only
        // while the class is locked.
        if (RequedClasses.Count > 0)
        {
            sb.Append("Class ");
            foreach (HeroesNames heroName in RequedClasses)
                {
                    sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(heroName).Hero.Name);
                    sb.Append(" ");
                }
        }
        sb.AppendLine();
        sb.Append("Level ");
        sb.AppendLine(LevelReq.ToString());
        if (Unlocked == false)
        {
            foreach (ConditionUnlock c in Conditions2Unlock)
            {
                sb.AppendLine(c.Preview(true));
            }
        }
        sb.AppendLine();
        sb.AppendLine("Increase profits with spells cast.");
		sb.AppendLine();
		sb.Append(Description);
		return sb.ToString();
	}
}
