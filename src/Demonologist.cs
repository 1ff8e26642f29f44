/*
 * Defines a hero class that strengthens the current pet rather than profit: one linear effect
 * multiplies the pet's ability power. The factor is built from the pet's total time and level and
 * from the hero's own ability power and level. Init sets the class identity, unlock conditions and
 * spell list, and makes the effect neutral. ApplyEffects computes and applies the effect,
 * refreshes it on each session-time change, starts the quotes, and renames building slot 6;
 * DisableAll reverses all of these.
 */
using System.Collections.Generic;

public class Demonologist : Hero
{
    SimpleEffect effect1;

    public override void Init()
    {
        base.Init();
        NameKey = HeroesNames.Demonologist;
        Name = NameKey.ToString();
        RequedClasses.Add(HeroesNames.Apprentice);
        LevelReq = 16;
        Feature = "Increases pet ability power depending on pet level and pet played time. Has access to spells and upgrades increasing pet experience. Focuses on increasing profits though his Pets' abilities.";
        Description = "The Demonologist has aligned himself with the demons of the realm, destroying and ravaging it alongside them instead. There’s no going back for these fiends, as their flesh slowly turns hellborne, until there’s only rage left inside. He summons powerful Demons to aid him, wields Fires of Hell as his tools and a master of binding rituals. ";
        Conditions2Unlock.Add(new ConditionUnlockMore("Pet.MaxLevel", "20", "Reach level of any pet "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Building.6.Level", "25", "Reach amount of Circle of Power "));
        SpellList = new List<Spells>
        {
            Spells.SpellFocus,
            Spells.FireBall,
            Spells.GemResonance,
            Spells.SummonInfernalThrasher,
            Spells.VoidLure,
            Spells.Empower,
            Spells.RitualOfPower,
            Spells.VoidAutomaton,
            Spells.SyntheticEntity,
            Spells.GobletOfFire,
            Spells.UncleanKnowledge,
            Spells.ReapWhatYouSow,
            Spells.Hellrage,
            Spells.VoidRadiance,
            Spells.SummonHornedIncinerator,
            Spells.Hellstorm,
        };
        effect1 = new SimpleEffect();
        effect1.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        // Targets the pet's ability power instead of profit.
        effect1.target = GameManager.Instance.CurrentPet.AbilityPower;
        effect1.add = 0;
        effect1.mult = 1;
    }

    public override void ApplyEffects()
    {
        update_effect();
        effect1.Apply();
        // Only session time drives updates, so a change in pet level takes effect at the next
        // session-time change.
        Statistic.TimeSession.OnChange += update_effect;
        if (quotes == null) 
            quotes = new DemonologistQS();
        quotes.Apply();
        GameManager.Instance.BuildCreator.SetBuilding(6, "Hellhole");
    }

    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= update_effect;
        effect1.Delete();
        quotes.Disable();
        GameManager.Instance.BuildCreator.SetBuilding(6, "Circle Of Power");
    }

    public void update_effect()
    {
        // Pet time is turned into hours plus one. One hour at APSpeed 1 gives 2^0.55 ≈ 1.46, and a
        // level 10 pet gives 10^0.8 ≈ 6.31; with GetBonusMult at 1000, the multiplier is 1 +
        // 0.0001·1.46·6.31·1000 ≈ 1.92.
        effect1.mult = 1 + 0.0001f * ((GameManager.Instance.CurrentPet.PlayedTime.Value + GameManager.Instance.CurrentPet.SkipedPlayedTime.Value) * GameManager.Instance.CurrentHero.APSpeed.Value / 3600 + 1).Pow(0.55f) * GameManager.Instance.CurrentPet.Level.Value.Pow(0.8f) * GetBonusMult();
        effect1.Update();
    }

    /// <summary>
    /// Replaces the base bonus with the square root of the hero's ability power times the hero's
    /// level squared; ability power 100 at level 10 gives 10·100 = 1000.
    /// </summary>
    protected override BigNumber GetBonusMult()
    {
        HeroSlot hero = GameManager.Instance.CurrentHero;
        return hero.AbilityPower.Value.Pow(0.5f) * hero.Level.Value * hero.Level.Value;
    }

    public override string Tips_text()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(base.Tips_text());
        builder.Append("Pet ability power is increased by ");
        // Reads the multiplier straight from the effect, since this class keeps no separate bonus
        // field.
        builder.Append(GetBonusMult(effect1.mult));
        builder.AppendLine(". Increases with pet level and pet played time.");
        builder.Append(AdditionalDescription());
        return builder.ToString();
    }

    public override string Description_text()
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append("<b>");
        builder.Append(Name);
        builder.AppendLine("</b>");
        builder.AppendLine();
        
        builder.AppendLine("Requires: ");
        if (RequedClasses.Count > 0)
        {
            builder.Append("Class ");
            foreach (HeroesNames hn in RequedClasses)
            {
                builder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(hn).Hero.Name);
                builder.Append(" ");
            }
        }
        builder.AppendLine();
        
        builder.Append("Level ");
        builder.AppendLine(LevelReq.ToString());
        // Unlock conditions are listed only while the class is still locked.
        if (!Unlocked)
            foreach (ConditionUnlock c in Conditions2Unlock)
                builder.AppendLine(c.Preview(true));
        builder.AppendLine();
        builder.AppendLine("Increases pets' ability power, depending on pet level and pet played time.");
        builder.AppendLine();
        builder.Append(Description);
        return builder.ToString();
    }
}
