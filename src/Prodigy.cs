/*
 * Defines a hero class whose one effect multiplies profit by played time, experience, ability
 * speed and the base class bonus. Init sets the requirements, unlock conditions and spell list,
 * and builds a Linear effect on profit with mult 1. ApplyEffects computes the multiplier, applies
 * the effect, subscribes to session time changes, starts the quotes and renames building slot 8.
 * DisableAll reverses each of those steps. bonus_mult is written only by update_effect and read by
 * the effect and the tooltip.
 */
using System.Text;
using UnityEngine;

public class Prodigy : Hero
{

    /// <summary>
    /// Linear effect on profit. Its mult is overwritten on each update_effect.
    /// </summary>
    SimpleEffect effect1;

    BigNumber bonus_mult;

    public Prodigy() : base()
    {
        
    }


    
   
    public override void Init()
    {
        base.Init();

        NameKey = HeroesNames.Prodigy;
        Name = NameKey.ToString();

        RequedClasses.Add(HeroesNames.Apprentice);

        LevelReq = 30;

        Feature = "Increase profits with time spent as this class and with experience gained. Has access to more powerful spells and upgrades directly affecting profits. Also, his upgrades decrease basic costs of sources.";
        Description =
            "While most of the mages feel compelled to choose a specific path in their pursuit of knowledge and power, occasionally one doesn’t show interest in affairs of his brethren. " +
            "His dire hunger for knowledge and magical craft leads him to the rarely chosen path of the Prodigy. Few stay sane and fewer stay faithful, " +
            "but those few bring about new ways of understanding the foundation of the world. His raw genius and skill more than makes up for the Prodigy’s lack of allies and aid. " +
            "The Prodigy has access to few of the most powerful spells of the realm and exponentially grows in power with time and experience."
            ;
        
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.PlayedTime", "14400", "Reach played time 4h", false));

        Conditions2Unlock.Add(new ConditionUnlockMore("Building.8.Level", "300", "Reach amount of The Nexus "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.TotalUpgrades", "150", "Reach bought upgrades "));

        SpellList = new System.Collections.Generic.List<Spells>
        {
            Spells.MagicMissile,
            Spells.SpellFocus,
            Spells.GemResonance,
            Spells.KelphiorsBlackBeam,
            Spells.ConjureLesserElemental,
            Spells.ConjureGreaterElemental,
            Spells.ConjurePrimalElemental,
            Spells.ConjureManabeast,
            Spells.VoidAutomaton,
            Spells.SyntheticEntity,
            Spells.VoidLure,
            Spells.MagicalWeapon,
            Spells.AlterTheLaws,
            Spells.TrueSorcery,
            Spells.PrimalPower,
            Spells.VoidRadiance,
            Spells.LeyOverdrive,
            Spells.QuasiIncantation

        };

        // Starts with add 0 and mult 1 until ApplyEffects calls update_effect.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Profit;
        effect1.add = 0;
        effect1.mult = 1;
    }

    public override void ApplyEffects()
    {
        // Computed before Apply so the effect starts with the current multiplier.
        update_effect();
        effect1.Apply();

        // Recomputed on every session time change, and DisableAll removes the handler.
        Statistic.TimeSession.OnChange += update_effect;
        if (quotes == null) quotes = new ProdigyQS();
        quotes.Apply();

        GameManager.Instance.BuildCreator.SetBuilding(8, "Ley Apex");

    }

    



    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= update_effect;
        effect1.Delete();
        quotes.Disable();
        // Restores the slot 8 name that the second unlock condition counts.
        GameManager.Instance.BuildCreator.SetBuilding(8, "The Nexus");
    }

    public void update_effect()
    {
        // Example: a summed time of 576000 gives playTime 10.
        float playTime = (GameManager.Instance.CurrentHero.PlayedTime.ValueInt + GameManager.Instance.CurrentHero.SkipedPlayedTime.ValueInt) / 57600f;
        // Past 15 the growth becomes logarithmic, and the curve stays continuous: at 15 the log
        // term is log10(1) = 0. A value of 24 becomes 15 + log10(10) = 16.
        if(playTime > 15)
        {
            playTime = 15 + Mathf.Log10(playTime - 14);
        }
        // Example: playTime 10 at APSpeed 1 gives 10^2.25 ≈ 177.8, and × 0.35 ≈ 62.2. With
        // experience 500 the factor (1 + 1) doubles that to ≈ 124.5, and the result is bonus_mult
        // = 1 + 124.5 × GetBonusMult(). At zero time the bonus is exactly 1.
        bonus_mult = 1 + 0.35f * (playTime * GameManager.Instance.CurrentHero.APSpeed.Value).Pow(2.25) * (1 + (experience.Value / 500)) * GetBonusMult();

        effect1.mult = bonus_mult;
        effect1.Update();

    }





    public override string Tips_text()
    {
        var sb = new StringBuilder();
        sb.Append(base.Tips_text());

        sb.Append("Increase profits by ");
        sb.Append(GetBonusMult(bonus_mult));
        sb.AppendLine(". Increases over time and with experience gained.");


        sb.Append(AdditionalDescription());

        return sb.ToString();
    }

    public override string Description_text()
    {
        var sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(Name);
        sb.AppendLine("</b>");
        sb.AppendLine();
        sb.AppendLine("Requires: ");
        if (RequedClasses.Count > 0)
        {
            sb.Append("Class ");
            // Each required class name is followed by a space.
            foreach (HeroesNames req in RequedClasses)
            {
                sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(req).Hero.Name);
                sb.Append(" ");
            }
        }
        sb.AppendLine();

        sb.Append("Level ");
        sb.AppendLine(LevelReq.ToString());

        // Unlock conditions are listed only while the class is locked.
        if (!Unlocked)
        {
            foreach (ConditionUnlock cu in Conditions2Unlock)
            {
                sb.AppendLine(cu.Preview(true));
            }
        }

        sb.AppendLine();
        sb.AppendLine("Increase profits over time and with experience gained."); 

        sb.AppendLine();
        sb.Append(Description);
        return sb.ToString();
    }

    

}
