/*
 * Defines a tier-2 hero class that raises pet ability power by pet time and level. It shares the
 * Ironsoul class's stance object to run three stances alongside an always-on passive. Init binds
 * four SimpleEffects, to pet ability power and to three scroll stats, and takes the Ironsoul
 * instance and its stances. ApplyEffects applies the pet and passive effects, forwards casts to
 * ironsoul.Stacks, creates or shows the stance object and hands it Apply as its callback. Apply
 * and Remove switch which stance effect or tick handler is live, tracked in active. update_effect
 * recomputes every bonus on each session time change.
 */
using System.Text;

public class Oni : Hero
{

    /// <summary>
    /// Pet ability power effect, constructed with the ability power of the pet that was current
    /// when Init ran.
    /// </summary>
    SimpleEffect effect1;

    /// <summary>
    /// Stance currently in force. Apply and Remove keep it in step with the stance effect or tick
    /// handler that is live, and None means no stance is set up.
    /// </summary>
    public Ironsoul.Effect active { get; private set; }

    BigNumber bonus_mult;
    /// <summary>
    /// Stance effects: Defence scales incantation duration and Berserk scales evocation efficiency.
    /// Apply removes the live stance before setting up another.
    /// </summary>
    SimpleEffect effectDeffence;
    SimpleEffect effectAttack;

    /// <summary>
    /// Passive incantation efficiency effect, applied for as long as the class is active, whatever
    /// the stance.
    /// </summary>
    SimpleEffect effectPassive;

    /// <summary>
    /// Fraction of a full build added per unit of tick while in Meditation. It is recomputed every
    /// tick and shown ×100 in the tooltip.
    /// </summary>
    float bonus_meditation;
    BigNumber bonus_deffence;
    BigNumber bonus_attack;
    BigNumber bonus_passive;

    /// <summary>
    /// Same object as ironsoul.stances, so both classes drive one stance display.
    /// </summary>
    public IronStance stances;

    public System.Action OnApply;
    public System.Action OnStance;

    public Oni() : base()
    {
        
    }



    Ironsoul ironsoul;
    public override void Init()
    {
        base.Init();

        NameKey = HeroesNames.Oni;
        Name = NameKey.ToString();

        RequedClasses.Add(HeroesNames.Demonologist);
        RequedClasses.Add(HeroesNames.Ironsoul);

        LevelReq = 110;
        Feature = "Increases pet ability power depending on pet level and pet played time. Can utilize three different modes, which augment his ability to charge spells, stack buffs or use profiting spells.";
        Description = "To any Ironsoul, Oni are both a tale and a warning to never succumb to their rage, to hone their mind and balance as well as their blade. " +
            "But one should not make the mistake of thinking that failing means becoming weaker - for Oni are more than a force to be reckoned with. " +
            "As a warrior succumbs to his rage and bloodlust, it is not rare that a demonic entity - or a Demonologist, longing for a strong, new body - wishes to overcome and possess them. " +
            "But indeed rare is the case when the soul of the warrior is strong enough to fight the demon back after letting go of it's humanity - which mostly happens only to Ironsouls, masters of both mind and blade. " +
            "The Oni are warriors whose desire for warfare and bloodshed has made them seek out demonic power. Bound together with a demonic entity in a single body, they sate its hunger with other living beings, and the demon inside dares not to try and take over the body of the warrior. " +
            "A towering monstrosity, vaguely resembling an extremely muscular human with demonic features, wielding gigantic weapons, cleaving multiple enemies with each swing of their weapons and laughing maniacally at the same time, they are a true terror to behold. " +
            "Demons are often as much afraid of them as are others, for Oni do not distinguish between foes, killing for the sake of killing.";

        Tier = 2;

        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Demonologist", "7200", "Time played as Demonologist more than 2h ", true));
        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Ironsoul", "7200", "Time played as Ironsoul more than 2h ", true));

        Conditions2Unlock.Add(new ConditionUnlockMore("Pet.MaxLevel", "150", "Reach level of any pet ", true));
        Conditions2Unlock.Add(new ConditionUnlockSpellUse(Spells.Empower, "3000", "Use Empower ", true));

        SpellList = new System.Collections.Generic.List<Spells>()
        {
            Spells.RitualOfPower,
            Spells.ConjureLesserElemental,
            Spells.ConjureGreaterElemental,
            Spells.ConjurePrimalElemental,
            Spells.ConjureManabeast,
            Spells.VoidLure,
            Spells.VoidAutomaton,
            Spells.SyntheticEntity,
            Spells.VoidRadiance,
            Spells.FireBall,
            Spells.Hellstorm,
            Spells.GobletOfFire,
            Spells.UncleanKnowledge,
            Spells.SummonInfernalThrasher,
            Spells.SummonHornedIncinerator,
            Spells.FuriousStrike,
            Spells.TemperTheSteel,
            Spells.IronBlood,
            Spells.EnhancedStrength,
            Spells.ForceOfWill,
            Spells.AbyssalStrike

        };

        effect1 = new SimpleEffect(GameManager.Instance.CurrentPet.AbilityPower);

        effectDeffence = new SimpleEffect(GameManager.Instance.Scrolls.IncantationDuration);
        effectAttack = new SimpleEffect(GameManager.Instance.Scrolls.EvocationEfficiency);
        effectPassive = new SimpleEffect(GameManager.Instance.Scrolls.IncantationEfficiency);

        // Takes the Ironsoul instance from the hero map, so Oni reuses its stances object and its
        // Stacks handler.
        ironsoul = GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Ironsoul] as Ironsoul;


        stances = ironsoul.stances;
        active = Ironsoul.Effect.None;

    }

    public override void ApplyEffects()
    {
        update_effect();
        effect1.Apply();

        // Casts feed ironsoul.Stacks while Oni is active, and DisableAll removes the same
        // delegate.
        GameManager.Instance.Scrolls.OnCast += ironsoul.Stacks;

        Statistic.TimeSession.OnChange += update_effect;
        if (quotes == null) quotes = new OniQS();
        quotes.Apply();

        GameManager.Instance.BuildCreator.SetBuilding(3, "Monument");
        GameManager.Instance.BuildCreator.SetBuilding(4, "Grim Trophy");
        GameManager.Instance.BuildCreator.SetBuilding(6, "Hellhole");

        // The stance object is created only when neither class has one. It is parented to the
        // current hero with unit scale and written back to ironsoul.stances. Later calls only
        // reactivate it.
        if (stances == null)
        {
            stances = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<IronStance>("iron_stance"), GameManager.Instance.CurrentHero.transform);
            stances.transform.localScale = UnityEngine.Vector3.one;
            stances.Init();
            ironsoul.stances = stances;
        }
        else
        {
            stances.gameObject.SetActive(true);
        }

        // Stance choices made in the stance object are routed to this class's Apply.
        stances.Apply = Apply;
        
        stances.Meditation();
        effectPassive.Apply();

    }





    public override void DisableAll()
    {
        Statistic.TimeSession.OnChange -= update_effect;
        effect1.Delete();

        GameManager.Instance.Scrolls.OnCast -= ironsoul.Stacks;

        effectPassive.Delete();
        // Removes whichever stance is live, including the Meditation tick handler. With None it
        // deletes nothing and active stays None.
        Remove(active);
        quotes.Disable();

        GameManager.Instance.BuildCreator.SetBuilding(3, "Spell Fountain");
        GameManager.Instance.BuildCreator.SetBuilding(4, "Enchanted Tree");
        GameManager.Instance.BuildCreator.SetBuilding(6, "Circle Of Power");

        // Hidden rather than destroyed, so the next ApplyEffects reuses it.
        stances.gameObject.SetActive(false);
    }

    public void Apply(Ironsoul.Effect effect)
    {
        // Re-selecting the live stance returns early, so the same effect is not applied twice.
        if (active == effect) return;

        // The old stance is torn down before the new one is set up.
        Remove(active);

        if (effect == Ironsoul.Effect.Deffence)
        {
            effectDeffence.Apply();
        }
        else if (effect == Ironsoul.Effect.Attack)
        {
            effectAttack.Apply();
        }
        else if (effect == Ironsoul.Effect.Meditation)
        {
            // Meditation has no SimpleEffect and works through update_meditation on each game
            // tick.
            GameManager.Instance.GameTick += update_meditation;
        }

        // Set even for None. OnStance fires after the switch, so listeners see the new value.
        active = effect;

        if (OnStance != null)
            OnStance();
    }

    public void Remove(Ironsoul.Effect effect)
    {
        if (effect == Ironsoul.Effect.Deffence)
        {
            effectDeffence.Delete();
        }

        else if (effect == Ironsoul.Effect.Attack)
        {
            effectAttack.Delete();
        }
        else if (effect == Ironsoul.Effect.Meditation)
        {
            GameManager.Instance.GameTick -= update_meditation;
        }

        // A mismatched argument still deletes that stance's effect but leaves active unchanged.
        if (active == effect)
        {
            active = Ironsoul.Effect.None;
        }
        else
            UnityEngine.Debug.Log("removed something wrong");
    }

    public void update_effect()
    {
        // Example: pet time × APSpeed / 3600 = 99 gives 100^0.45 ≈ 7.94, and pet level 100 gives
        // 100^0.8 ≈ 39.8. With GetBonusMult() = 10000 its root is 100, so the product is ≈ 31600.
        // Times 0.000001 that is ≈ 0.032, and bonus_mult ≈ 1.032.
        bonus_mult = 1 +
            0.000_001f * ((GameManager.Instance.CurrentPet.PlayedTime.Value + GameManager.Instance.CurrentPet.SkipedPlayedTime.Value) * GameManager.Instance.CurrentHero.APSpeed.Value / 3600 + 1).Pow(0.45f) * GameManager.Instance.CurrentPet.Level.Value.Pow(0.8f) * GetBonusMult().Pow(0.5f);
        
        effect1.mult = bonus_mult;
        effect1.Update();
        // Stance and passive bonuses are recomputed here too, so they follow session time changes.
        UpdateActive();
    }

    private void UpdateActive()
    {
        update_effect_def();
        update_effect_atc();
        update_passive();
    }

    private void update_meditation(float tick)
    {
        // Example: stacks × APSpeed × GetBonusMult() = 99 gives log10(100)/2 = 1, then 0.01 × 2 +
        // 0.001 = 0.021, i.e. 2.1% of a full build per unit of tick. With zero stacks the value is
        // 0.011.
        bonus_meditation = 0.001f + 0.01f * (1 + (float)((1 + GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * GetBonusMult()).Log10() / 2));
        foreach (Scroll scroll in GameManager.Instance.Scrolls.Scrolls)
        {
            Spell s = scroll.spell;
            if (s == null) continue;
            // Spells flagged ShardsBuilding get no Meditation charge.
            if (s.ShardsBuilding) continue;

            float per_scroll = bonus_meditation * scroll.spell.FullBuild * tick;

            // These four spells go through fill_scroll with diminish 1, so each charge a spell
            // already holds makes further charging slower. All other spells take the raw amount.
            if (s.NameKey == Spells.SyntheticEntity || s.NameKey == Spells.TemperTheSteel || s.NameKey == Spells.ForceOfWill || s.NameKey == Spells.AbyssalStrike)
            {
                fill_scroll(scroll, s, per_scroll, 1);
            }
            else
                scroll.AddProgressBuild(per_scroll);

        }
    }

    /// <summary>
    /// Each charge costs FullBuild × (1 + chargeCount × diminish), and the cost is re-read on every
    /// pass. The leftover amount is divided by the same factor before being added. Example:
    /// FullBuild 10, chargeCount 2, diminish 1 gives a cost of 30. An amount of 70 adds 10 (40
    /// left), then 10 again if chargeCount is unchanged (10 left), then 10/3 ≈ 3.33. Amounts of 1
    /// or less skip the loop and are only scaled.
    /// </summary>
    private void fill_scroll(Scroll scroll, Spell s, float amount, float diminish = 0)
    {
        if (amount > 1)
        {
            float value = s.FullBuild * (diminish == 0 ? 1 : 1 + s.chargeCount * diminish);

            while (amount > value)
            {
                scroll.AddProgressBuild(s.FullBuild);
                amount -= value;
                value = s.FullBuild * (diminish == 0 ? 1 : 1 + s.chargeCount * diminish);
            }
        }
        amount /= (diminish == 0 ? 1 : 1 + s.chargeCount * diminish);
        scroll.AddProgressBuild(amount);
    }

    private void update_effect_def()
    {
        // Example: stacks × APSpeed × GetBonusMult() = 99 gives 1 + log10(100) = 3, so incantation
        // duration is multiplied by 1/3. With zero stacks the factor is 1. The value is always
        // computed for the tooltip, but it is pushed only while Defence is live.
        bonus_deffence = (1 + 1 * ((1 + GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * GetBonusMult()).Log10()));
        if (active == Ironsoul.Effect.Deffence)
        {
            effectDeffence.mult = (1 / bonus_deffence);
            effectDeffence.Update();
        }
    }

    private void update_effect_atc()
    {
        // Example: 50 stacks at APSpeed 1 with GetBonusMult() = 400 gives 1 + 0.5 × 20 = 11. It is
        // pushed only while Berserk is live.
        bonus_attack = (1 + GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 100 * GetBonusMult().Pow(0.5f));
        if (active == Ironsoul.Effect.Attack)
        {
            effectAttack.mult = (bonus_attack);
            effectAttack.Update();
        }
    }

    private void update_passive()
    {
        // Example: stacks × APSpeed × Level / 10 = 1000 gives 1000^0.65 ≈ 89.1, so the factor is ≈
        // 1.089. It uses Level rather than GetBonusMult and is pushed every time, since the
        // passive is always applied.
        bonus_passive = (1 + 0.001f * (GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value * Level.Value / 10).Pow(0.65f));
        effectPassive.mult = (bonus_passive);
        effectPassive.Update();
    }
    


    public override string Tips_text()
    {
        var sb = new StringBuilder();
        sb.Append(base.Tips_text());

        sb.Append("Pet ability power is increased by ");
        sb.Append(GetBonusMult(effect1.mult));
        sb.AppendLine(". Increases with pet level and pet played time.");

        sb.Append("Has 3 stances. Power of stances depends on amount of incantation spell casts (");
        sb.Append(GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToReadableString("F2"));
        sb.AppendLine(").");

        sb.Append("Increase incantation spells efficiency by ");
        sb.Append(GetBonusMult(bonus_passive));
        sb.AppendLine(", doesn't depend on ability power.");
        sb.AppendLine();

        // Inactive stances are wrapped in a grey color tag so that only the live stance shows in
        // full color.
        if (active != Ironsoul.Effect.Meditation)
            sb.Append("<color=#808080ff>");
        sb.Append("<b>Meditation</b>: Charge non-shards spells over time (");
        // bonus_meditation is a fraction, so ×100 turns 0.021 into 2.1.
        sb.Append(GetBonusAdditive(bonus_meditation * 100));
        sb.AppendLine("% per sec).");
        if (active != Ironsoul.Effect.Meditation)
            sb.Append("</color>");

        if (active != Ironsoul.Effect.Deffence)
            sb.Append("<color=#808080ff>");
        sb.Append("<b>Defence</b>: Reduce incantation spells duration by ");
        sb.Append(GetBonusMult(bonus_deffence));
        sb.AppendLine(".");
        if (active != Ironsoul.Effect.Deffence)
            sb.Append("</color>");

        if (active != Ironsoul.Effect.Attack)
            sb.Append("<color=#808080ff>");

        sb.Append("<b>Berserk</b>: Increase evocation spells efficiency by ");
        sb.Append(GetBonusMult(bonus_attack));
        sb.AppendLine(".");
        if (active != Ironsoul.Effect.Attack)
            sb.Append("</color>");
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
            // With more than one requirement, the names are joined by " / ".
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

        if (!Unlocked)
        {
            foreach (ConditionUnlock cu in Conditions2Unlock)
            {
                sb.AppendLine(cu.Preview(true));
            }
        }

        sb.AppendLine();

        sb.AppendLine("Increases pets' ability power, depending on pet level and pet played time.");
        sb.AppendLine("Idle profit bonus increase over time.");

        sb.AppendLine();
        sb.Append(Description);
        return sb.ToString();
    }
}
