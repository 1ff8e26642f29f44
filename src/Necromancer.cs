/*
 * Defines a hero class with one effect, which scales the idle bonus by the current hero's played
 * plus skipped time and by its ability power and level. Init sets the requirements, unlock
 * conditions and spell list, and builds the effect with neutral values. ApplyEffects computes the
 * multiplier, applies the effect, subscribes to session time changes, starts the class quotes and
 * renames building slot 2. DisableAll reverses those steps. update_effect is the only place
 * bonus_mult is computed, and both the effect and the tooltip read it.
 */
using System;
using System.Text;

public class Necromancer : Hero
{

    /// <summary>
    /// Linear effect on the idle bonus. Init creates it, ApplyEffects and DisableAll apply and
    /// delete it, and update_effect overwrites its mult each time it runs.
    /// </summary>
    SimpleEffect effect1;

    /// <summary>
    /// Last multiplier computed by update_effect, so the tooltip shows whatever that call last
    /// produced.
    /// </summary>
    BigNumber bonus_mult;

    public Necromancer() : base()
    {
        
    }

   

    public override void Init()
    {
        base.Init();

        NameKey = HeroesNames.Necromancer;
        Name = NameKey.ToString();

        RequedClasses.Add(HeroesNames.Apprentice);

        LevelReq = 18;

        
        Feature = "Increases idle profit bonus with time spent as this class. Has access to spells and upgrades favoring idle style.";
        Description =
            "Those who accept death as inevitability take first steps on the path to being a Necromancer. This master of vile arts manipulates others’ life energies at will and uses it to bolster his own power. " +
            "They tend to raise hosts of undead servants and make them do their bidding, while they are busy with their dark rituals. \n" +
            " Necromancers favor idle play and grow in power over time spent in the game. They receive improved summon spells and increase idle profits over time.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Base.IdleTimeSession", "7200", "Reach time in idle mode 2h"));
        Conditions2Unlock.Add(new ConditionUnlockMore("Building.2.Level", "300", "Reach amount of Grimoire "));

        SpellList = new System.Collections.Generic.List<Spells>
        {
            Spells.MagicMissile,
            Spells.SpellFocus,
            Spells.GemResonance,
            Spells.AnimateSkeletalMinions,
            Spells.SummonUnholyAvatar,
            Spells.VoidLure,
            Spells.MagicalWeapon,
            Spells.Empower,
            Spells.VoidAutomaton,
            Spells.SyntheticEntity,
            Spells.RitualOfPower,
            Spells.DreadedScriptOfHarvest,
            Spells.Nightfall,
            Spells.VoidRadiance,
            Spells.AnimateFesteringAbomination,
            Spells.VoraciousPlague,
            Spells.PlagueZombie

        };

        // Starts with add 0 and mult 1 until ApplyEffects calls update_effect.
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect1.target = GameManager.Instance.Idle.IdleBonus;
        effect1.add = 0;
        effect1.mult = 1;
    }

    public override void ApplyEffects()
    {
        // Computing first means the effect is applied with the current multiplier rather than the
        // mult of 1 set in Init.
        update_effect();
        effect1.Apply();

        // Recomputes the bonus whenever session time changes. DisableAll removes the same handler
        // so it stops once the class is disabled.
        Statistic.TimeSession.OnChange += update_effect;
        // Quotes are created once and reused on later ApplyEffects calls.
        if (quotes == null) quotes = new NecromancerQS();
        quotes.Apply();

        GameManager.Instance.BuildCreator.SetBuilding(2, "Forbidden Tome");

    }

   

    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= update_effect;
        effect1.Delete();
        quotes.Disable();

        // Restores the slot 2 name that the second unlock condition counts.
        GameManager.Instance.BuildCreator.SetBuilding(2, "Grimoire");

    }

    public void update_effect()
    {
        // Example: a summed time of 32400 at APSpeed 1 gives 32400/3600+1 = 10, log10 = 1, plus 1
        // = 2, and 2^3.7 ≈ 13.0. Times 0.2 that is ≈ 2.6, so bonus_mult ≈ 1 + 2.6 ×
        // GetBonusMult(). At zero time the power term is 1, giving 1 + 0.2 × GetBonusMult(). The
        // leading 1 stays outside the product.
        bonus_mult = 1 + 0.20f * Math.Pow(((GameManager.Instance.CurrentHero.PlayedTime.ValueInt + GameManager.Instance.CurrentHero.SkipedPlayedTime.ValueInt) * GameManager.Instance.CurrentHero.APSpeed.Value / 3600 + 1).Log10() + 1, 3.7f) //g(x) = 1 + 0.2 * ((ln(1+ (XTI + STI) * APSP / 3 600) / ln10 + 1 ) ^ 3.7
                                                                                                                                 //ln(1+ TI * APSP / 3 600) / ln 10 -> given scale point , increases after that slower and slower (log10 diminishing)
                                                                                                                                 // + 1 - to follow 1+ (bonus) rule
                                                                                                                                 // ^ 3.7 - scale up of bonus
                                                                                                                                 // 0.2 - decrease result
            * GetBonusMult();


         
        effect1.mult = bonus_mult;
        effect1.Update();
    }


    public override string Tips_text()
    {
        var sb = new StringBuilder();
        sb.Append(base.Tips_text());

        sb.Append("Idle profit bonus increased by ");
        sb.Append(GetBonusMult(bonus_mult));
        sb.AppendLine(". Increases over time.");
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
            foreach (HeroesNames req in RequedClasses)
            {
                sb.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(req).Hero.Name);
                sb.Append(" ");
            }
        }
        sb.AppendLine();

        sb.Append("Level ");
        sb.AppendLine(LevelReq.ToString());

        // Unlock conditions are listed only while the class is still locked.
        if (!Unlocked)
        {
            foreach (ConditionUnlock cu in Conditions2Unlock)
            {
                sb.AppendLine(cu.Preview(true));
            }
        }

        sb.AppendLine();
        sb.AppendLine("Idle profit bonus increase over time.");

        sb.AppendLine();
        sb.Append(Description);

        return sb.ToString();
    }

    protected override BigNumber GetBonusMult()
    {
        // Example: ability power 100 gives 100^0.95 ≈ 79.4, and at level 5 the result is about
        // 397. A level of 0 zeroes the time term and leaves bonus_mult at 1.
        return GameManager.Instance.CurrentHero.AbilityPower.Value.Pow(0.95f) * Level.Value;
    }

}
