/*
 * Runs the starting Apprentice class. Its single effect multiplies profit by a bonus that grows
 * with total played time. ApplyEffects computes the bonus, applies the effect and recomputes it
 * whenever session time changes. DisableAll reverses these steps.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Apprentice : Hero
{
    private SimpleEffect effect1;
    private BigNumber bonus_mult;
    
    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Apprentice;
        Name = NameKey.ToString();
        Feature = "Increase profits with time spent as this class. Basic all-around class.";
        Description = "Armed with nothing but your knowledge and your craft, you step on the road towards your destiny…";

        SpellList = new List<Spells>();
        SpellList.Add(Spells.MagicMissile);
        SpellList.Add(Spells.SpellFocus);
        SpellList.Add(Spells.GemResonance);
        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.VoidLure);
        SpellList.Add(Spells.MagicalWeapon);
        SpellList.Add(Spells.Empower);
        SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.VoidAutomaton);
        SpellList.Add(Spells.SyntheticEntity);
        SpellList.Add(Spells.VoidRadiance);
        SpellList.Add(Spells.ConjureManabeast);

        // A linear effect on profit with add 0 and mult 1 leaves profit unchanged until
        // update_effect sets a real multiplier.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Profit;
        effect1.@add = 0d;
        effect1.mult = 1d;
    }

    public override void ApplyEffects()
    {
        update_effect();
        effect1.Apply();
        Statistic.TimeSession.OnChange += update_effect;
        
        if (quotes == null)
        {
			quotes = new ApprenticeQS();
		}
		quotes.Apply();
    }

    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= update_effect;
        effect1.Delete();
        quotes.Disable();
    }

    public void update_effect()
    {
        // Counts played plus skipped time, scaled by APSpeed, to the power 0.2. Example: a total
        // of 100000 at APSpeed 1 gives 10, times 0.015 is 0.15. With ability power 2 at level 10,
        // GetBonusMult is 20, so the multiplier is 1 + 0.15·20 = 4.
        bonus_mult = 1d + 0.015f * ((GameManager.Instance.CurrentHero.PlayedTime.ValueInt + GameManager.Instance.CurrentHero.SkipedPlayedTime.ValueInt) * GameManager.Instance.CurrentHero.APSpeed.Value).Pow(0.2f) * GetBonusMult();
        effect1.mult = bonus_mult;
        effect1.Update();
    }

    /// <summary>
    /// Overrides the base multiplier with the current hero's ability power times its level, and
    /// update_effect uses this version.
    /// </summary>
    protected override BigNumber GetBonusMult()
    {
        HeroSlot current = GameManager.Instance.CurrentHero;
        return current.AbilityPower.Value * current.Level.Value;
    }

    public override string Descrition_req_text()
    {
        return "Starting class.";
    }

    public override string Tips_text()
    {
        StringBuilder tips = new StringBuilder();
        tips.Append(base.Tips_text());
        tips.Append("Increase profits by ");
        tips.Append(GetBonusMult(bonus_mult));
        tips.AppendLine(". Increases over time.");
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
        sb.AppendLine("Increase profits over time.");
		sb.AppendLine();
		sb.Append(Description);
		return sb.ToString();
	}
}
