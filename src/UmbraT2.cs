/*
 * Runs the Desolator hero class. Init sets its requirements, unlock conditions and spells, and
 * builds effects on offline production and shadow energy income. ApplyEffects turns off void mana
 * and bonus spawns, subscribes bonus recalculations to hero, building, pet and shadow energy
 * values, and renames three buildings; DisableAll undoes those steps. update, called repeatedly,
 * keeps the offline production value applied to Profit while idle mode is off. Of the four
 * cauldron effects, only the one recorded in active is applied at a time, and Tips_text greys out
 * the others.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Text;
using System;

public class UmbraT2 : Alchemist
{
    /// <summary>
    /// Effect built on the offline production value; its mult is bonus_mult, which update_effect
    /// recomputes from ClassBonusStacks.
    /// </summary>
    SimpleEffect effect1;
    BigNumber bonus_mult;

    /// <summary>
    /// True while ApplyOffline's factor is on Profit; update and UpdateOffline check it so the
    /// factor is not stacked twice or removed when absent.
    /// </summary>
    bool appliedOffline = false;

    public ShadowEnergyManager shadowEnergy = null;

    /// <summary>
    /// Offline production value captured by the last ApplyOffline; RemoveOffline divides this same
    /// value back out, so it must not be overwritten while the factor is applied.
    /// </summary>
    BigNumber offline = null;

    public SimpleEffect effectShadow;
    public BigNumber bonus_shadow;
    /// <summary>
    /// Building found by tier 5 in Init; its level drives bonus_evo.
    /// </summary>
    Building desks;
    /// <summary>
    /// Tier 1 building; its level can raise ClassBonusStacks through update_mana_gems.
    /// </summary>
    Building mana_gems;
    
    public UmbraT2() : base() {}

    public override void Init()
    {
        base.Init();

        NameKey = HeroesNames.Desolator;
        Name = NameKey.ToString();

        
        // A fresh list replaces whatever the base Init left, so only these two classes are
        // required.
        RequedClasses = new List<HeroesNames>();
        RequedClasses.Add(HeroesNames.Umbramancer);
        RequedClasses.Add(HeroesNames.Alchemist);

        LevelReq = 125;

        Feature = "Utilizes various bonuses through the alchemy Cauldron recipes, which are completed by casting correct sequence of specific spells. Replaces Void Mana with Liquid Shadow. While Idle Mode is off, all profits receive Offline bonus. Increases Offline bonus depending on amount of Liquid Shadow spent.";

        Description = "The Desolator is destruction incarnate. Born of an unholy alliance between an Alchemist and an Umbramancer, it possesses both a mastery of Liquid Shadow and Shadow-Flames, and an intricate knowledge of transmutation, chemistry and machinery. Alchemists that wish for nothing but new knowledge and the secrets of seemingly-infinite source of matter and energy that is liquid shadow, are perfect candidates for becoming a Desolator. Unlike common mortals, their mastery spikes an interest in the desert's shadow spirits - and instead of possessing them, they bestow their 'boon' upon their new host. As the Alchemist's knowledge of Liquid Shadow grows, his humanity slowly fades away, and gets replaced with a simple desire to burn everything they see. But while their humanity is gone, their intellect remains mostly intact - and they work tirelessly on improving their ability to destroy. Hacking away mercilessly at their own bodies, they install machines to pump Liquid Shadow and alchemical reagents to form new, ever more volatile substances. As the shadow spirit feeds upon the carnage, it grants its host more and more knowledge of shadow and flame, further increasing Desolator's efficiency.";

        Tier = 2;

        Conditions2Unlock = new List<ConditionUnlock>();
        
        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Umbramancer", "7200", "Time played as Umbramancer more than 2h "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Time.Alchemist", "7200", "Time played as Alchemist more than 2h "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Click.AutoTotal", "1000000", "Reach autoclicks "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Click.Total", "2000", "Reach manual clicks "));

        SpellList = new List<Spells>();

        SpellList.Add(Spells.MagicalWeapon);
        SpellList.Add(Spells.Empower);
        SpellList.Add(Spells.RitualOfPower);
        SpellList.Add(Spells.ConjureLesserElemental);
        SpellList.Add(Spells.ConjureGreaterElemental);
        SpellList.Add(Spells.ConjurePrimalElemental);
        SpellList.Add(Spells.ConjureManabeast);
        SpellList.Add(Spells.FlashFire);

        SpellList.Add(Spells.CriticalMass);
        SpellList.Add(Spells.CondensingShadows);
        SpellList.Add(Spells.OnyxHound);
        SpellList.Add(Spells.DayIntoNight);
        SpellList.Add(Spells.DancingFlame);

        SpellList.Add(Spells.SeetheInShadows);
        SpellList.Add(Spells.Eclipse);
        SpellList.Add(Spells.ShadowsOfTheVoid);

        SpellList.Add(Spells.Transmute);
        SpellList.Add(Spells.Crystallization);
        SpellList.Add(Spells.CondensedEnergy);
        SpellList.Add(Spells.Denaturation);

        SpellList.Add(Spells.ArtificialMuse);
        SpellList.Add(Spells.Automatise);
        SpellList.Add(Spells.AnimaSynteta);

        SpellList.Add(Spells.BurningVoid);

        effect1 = new SimpleEffect(GameManager.Instance.OfflineProduction);

        shadowEnergy = ShadowEnergyManager.instance;

        appliedOffline = false;

        effectShadow = new SimpleEffect(shadowEnergy.IncomeMod);

        // Requires a tier 5 and a tier 1 entry in the list; List.Find returns null when nothing
        // matches, and reading .building would then throw.
        desks = GameManager.Instance.Buildings.Find(x => x.building.Tier == 5).building;

        mana_gems = GameManager.Instance.Buildings.Find(x => x.building.Tier == 1).building;
    }

    public override void update()
    {
        // Works as a two-state switch. It applies the factor when idle mode is off and the factor
        // is not applied, and removes it when idle mode is on and it is applied. In the other two
        // combinations nothing changes.
        if(!GameManager.Instance.Idle.IdleActive && !appliedOffline)
        {
            ApplyOffline();
        }else 
        if(GameManager.Instance.Idle.IdleActive && appliedOffline)
        {
            RemoveOffline();
        }
    }

    void ApplyOffline()
    {
        // The value is stored so that RemoveOffline can cancel exactly this factor later, even if
        // OfflineProduction changes in the meantime.
        offline = GameManager.Instance.OfflineProduction.Value;
        GameManager.Instance.Profit.Change(0, offline);

        appliedOffline = true;
    }

    void RemoveOffline()
    {
        // Passing the reciprocal of the stored value undoes ApplyOffline's factor; for example, a
        // stored 4 is cancelled by 0.25.
        GameManager.Instance.Profit.Change(0, 1 / offline);
        appliedOffline = false;
    }

    void UpdateOffline()
    {
        // When OfflineProduction changes, the old factor is removed using the stored value before
        // the new value is read and applied. In the other order, the new value would be divided
        // out and the old one left on Profit.
        if(appliedOffline)
        {
            RemoveOffline();
            ApplyOffline();
        }
    }

    /// <summary>
    /// With every statistic at zero, the first bracket is 1 + 100 = 101 and each logarithmic factor
    /// reduces to 1, so the result equals starting_exp; the -101 offsets that base. Growth comes
    /// from total buildings times ExpManaSources, clicks, casts, session mana, and collected
    /// clickables plus ClassBonusStacks / 1000, with boost scaling the terms inside the logarithms.
    /// </summary>
    protected override void RecalculateExp(double starting_exp, double boost)
    {
        experience.SetValue(
            starting_exp - 101 
            + (
                (Statistic.TotalBuildings.ValueInt * GameManager.Instance.CurrentHero.ExpManaSources.Value + 1).Pow(0.855f) 
                + 100)
            
            * (System.Math.Log10(((double)Statistic.Clicks.ValueInt + (double)Statistic.AutoClicks.ValueInt) * boost + 1) + 1)
            * (System.Math.Log(Statistic.CastSpell.ValueInt * boost + 1) / 4 + 1)
            * ((Statistic.ManaSession.Value + 1).Log10() + 1)

            * (System.Math.Log(((float)Statistic.ClickableCollect.ValueInt + (float)GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToUlong() / 1000f) * boost + 1) / 2 + 1));
    }

    public override void ApplyEffects()
    {
        // update_effect sets effect1.mult before effect1.Apply, so the effect starts from a
        // computed value. UpdateOffline does nothing unless the offline factor is already applied.
        update_effect();
        UpdateOffline();
        effect1.Apply();
        GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0);
        
        // Shuts off void mana: bonus spawns are disabled, VoidCore spawn rate and void income are
        // set to 0, and stored void mana is cleared. DisableAll restores the spawn rate and income
        // to 1.
        GameManager.Instance.BonusSpawner.DisableAll();
        GameManager.Instance.VoidManaManager.VoidCore.SpawnRate = 0;

        GameManager.Instance.VoidManaManager.Income.SetValue(0);
        GameManager.Instance.VoidMana.SetValue(0);

        // Each subscription here is undone one for one in DisableAll. A subscription added here
        // without its removal there would keep its handler running after the class is switched
        // off.
        GameManager.Instance.CurrentHero.ClassBonusStacks.OnChange += update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect;

        GameManager.Instance.CurrentHero.Level.OnChange += update_effect;
        GameManager.Instance.OfflineProduction.OnChange += UpdateOffline;

        shadowEnergy.Activate();

        if(quotes == null)
            quotes = new DesolatorQS();

        quotes.Apply();
        // Clearing the flag lets the next update call with idle mode off apply the offline factor.
        appliedOffline = false;
        




        // Effects

        update_effect_evo();
        // All four cauldron bonuses are computed now, even though none is active yet, so the
        // tooltip and a later Apply(Effect) see current values.
        update_effect_summon();
        update_effect_pet();
        update_effect_shadow();

        GameManager.Instance.CurrentHero.Level.OnChange += update_effect_evo;
        GameManager.Instance.CurrentHero.Level.OnChange += update_effect_summon;
        GameManager.Instance.CurrentHero.Level.OnChange += update_effect_pet;

        shadowEnergy.ShadowEnergy.OnChange += update_effect_shadow;

        desks.Level.OnChange += update_effect_evo;
        GameManager.Instance.CurrentHero.ClassBonusStacks.OnChange += update_effect_summon;
        Statistic.PetMaxLevel.OnChange += update_effect_pet;

        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect_evo;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect_summon;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange += update_effect_pet;

        mana_gems.Level.OnChange += update_mana_gems;


        // Buildings 1, 5 and 4 are renamed for this class; DisableAll sets the names back.
        GameManager.Instance.BuildCreator.SetBuilding(1, "Shadow Coal");
        GameManager.Instance.BuildCreator.SetBuilding(5, "Laboratory");
        GameManager.Instance.BuildCreator.SetBuilding(4, "Scorched Earth");
    }

    void update_effect_evo()
    {
        // Example with GetBonusMult() at 1: a tier 5 level of 500 and APSpeed 1 give (500 / 500 +
        // 1)^0.85 ≈ 1.80, so bonus_evo ≈ 1 + 0.00025 × 1.80 ≈ 1.00045.
        bonus_evo = 1 + 0.00025f * (desks.Level.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 500 + 1).Pow(0.85d) * GetBonusMult().Pow(0.75d);

        // mult is kept current even while Evocation is not the active cauldron effect.
        effectEvo.mult = bonus_evo;
        effectEvo.Update();
    }

    void update_effect_summon()
    {
        // Example with GetBonusMult() at 1: ClassBonusStacks 2000 and APSpeed 1 give 2^0.26 ≈
        // 1.197, so bonus_summon ≈ 1 + 0.35 × 1.197 ≈ 1.42.
        bonus_summon = 1 + 0.35f * (GameManager.Instance.CurrentHero.ClassBonusStacks.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 2000 + 1).Pow(0.26f) * GetBonusMult().Pow(0.25d);

        
        effectSummon.mult = bonus_summon;
        effectSummon.Update();
    }

    void update_effect_pet()
    {
        // Unlike the other elixirs, this term has no exponent and grows linearly with pet level.
        // With GetBonusMult() at 1, PetMaxLevel 100 and APSpeed 1 give 1 + 0.25 × 2 = 1.5.
        bonus_pet = 1 + 0.25d * (Statistic.PetMaxLevel.Value * GameManager.Instance.CurrentHero.APSpeed.Value / 100 + 1) * GetBonusMult().Pow(0.45f);

        effectPet.mult = bonus_pet;
        effectPet.Update();
    }

    void update_effect_shadow()
    {

        // Uses the current ShadowEnergy value rather than an amount spent. With GetBonusMult() at
        // 1, a value of 10000 gives 10000^0.25 + 1 = 11, and bonus_shadow = 1 + 0.0025 × 11 =
        // 1.0275.
        bonus_shadow = 1 + 0.0025f * (shadowEnergy.ShadowEnergy.Value.Pow(0.25d) + 1) * GetBonusMult().Pow(0.15f);
        effectShadow.mult = bonus_shadow;
        effectShadow.Update();
    }

    void update_mana_gems()
    {
        // Only raises ClassBonusStacks and never lowers it: a tier 1 level of 300 lifts stacks of
        // 120 to 300, while a level below the current stacks is ignored.
        if(mana_gems.Level.ValueInt > GameManager.Instance.CurrentHero.ClassBonusStacks.Value)
            GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(mana_gems.Level.ValueInt);
    }

    public override void DisableAll()
    {
        // Restores the two void values that ApplyEffects set to 0.
        GameManager.Instance.VoidManaManager.VoidCore.SpawnRate = 1;
        GameManager.Instance.VoidManaManager.Income.SetValue(1);

        GameManager.Instance.CurrentHero.ClassBonusStacks.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect;
        GameManager.Instance.CurrentHero.Level.OnChange -= update_effect;
        GameManager.Instance.OfflineProduction.OnChange -= UpdateOffline;


        effect1.Delete();
        quotes.Disable();
        shadowEnergy.Deactivate();

        // The offline factor is removed only if it is on Profit, using the stored value, so no
        // factor is left behind after the class is switched off.
        if(appliedOffline)
            RemoveOffline();

        GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0);

        // Effects

        GameManager.Instance.CurrentHero.Level.OnChange -= update_effect_evo;
        GameManager.Instance.CurrentHero.Level.OnChange -= update_effect_summon;
        GameManager.Instance.CurrentHero.Level.OnChange -= update_effect_pet;

        shadowEnergy.ShadowEnergy.OnChange -= update_effect_shadow;

        desks.Level.OnChange -= update_effect_evo;
        GameManager.Instance.CurrentHero.ClassBonusStacks.OnChange -= update_effect_summon;
        Statistic.PetMaxLevel.OnChange -= update_effect_pet;

        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect_evo;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect_summon;
        GameManager.Instance.CurrentHero.AbilityPower.OnChange -= update_effect_pet;

        mana_gems.Level.OnChange -= update_mana_gems;

        // Deletes whichever cauldron effect is applied and resets active to None.
        Remove(active);

        GameManager.Instance.BuildCreator.SetBuilding(1, "Mana Gem");
        GameManager.Instance.BuildCreator.SetBuilding(5, "Alchemy Desk");
        GameManager.Instance.BuildCreator.SetBuilding(4, "Enchanted Tree");
        
    }

    public override void Apply(Effect effect)
    {
        // Removing the current effect first keeps at most one cauldron effect applied. An effect
        // outside the four named values applies nothing but is still stored in active.
        if(active != Effect.None)
            Remove(active);

        if(effect == Effect.Evocation)
            effectEvo.Apply();
        else
        if(effect == Effect.Summoning)
            effectSummon.Apply();
        else
        if(effect == Effect.Pet)
            effectPet.Apply();
        else
        if(effect == Effect.Shadow)
            effectShadow.Apply();

        active = effect;

        // Listeners on OnApply are notified after active has been updated.
        if(OnApply != null)
            OnApply();
    }

    public override void Remove(Effect effect)
    {
        // Deletion happens only when the argument matches active, but active is reset to None in
        // every case. A call with a different effect therefore clears active without deleting the
        // applied one.
        if(effect == Effect.Evocation && active == Effect.Evocation)
            effectEvo.Delete();
        else
        if(effect == Effect.Summoning && active == Effect.Summoning)
            effectSummon.Delete();
        else
        if(effect == Effect.Pet && active == Effect.Pet)
            effectPet.Delete();
        else
        if(effect == Effect.Shadow && active == Effect.Shadow)
            effectShadow.Delete();

        active = Effect.None;
    }

    public void update_effect()
    {
        // Negative stacks are clamped to 0 before they feed the power below.
        if(BigNumber.Sign(GameManager.Instance.CurrentHero.ClassBonusStacks.Value) == -1)
            GameManager.Instance.CurrentHero.ClassBonusStacks.SetValue(0);

        // Example with GetBonusMult() at 1: stacks of 0 give 1 + (1 + 0) × 1 = 2, and stacks of
        // 10000 with APSpeed 1 give 1 + (1 + 0.001 × 1) = 2.001. The stack term therefore adds
        // little next to GetBonusMult().
        bonus_mult = 1 + (1 + 0.001f * (GameManager.Instance.CurrentHero.ClassBonusStacks.Value / 10000 * GameManager.Instance.CurrentHero.APSpeed.Value).Pow(0.89f)) * GetBonusMult().Pow(0.85f);

        effect1.mult = bonus_mult;
        effect1.Update();
    }

    public override string Tips_text()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(BaseTip());

        stringBuilder.Append("Offline profits increase by ");
        stringBuilder.Append(GetBonusMult(bonus_mult));
        stringBuilder.AppendLine(". Depends on amount of Liquid Shadow spent.");

        stringBuilder.AppendLine("Use the cauldron with a corresponding recipe to earn one of the following: ");

        // Each elixir line is wrapped in a grey color tag unless it is the active effect. The
        // opening and closing tags test the same condition, so the rich text stays balanced.
        if (active != Effect.Evocation)
        {
            stringBuilder.Append("<color=#808080ff>");
        }

        stringBuilder.Append("<b>Evocation Elixir</b>: Increase evocation efficiency by ");
        stringBuilder.Append(GetBonusMult(bonus_evo));
        stringBuilder.AppendLine(". Increases with amount of Laboratories.");

        if(active != Effect.Evocation)
        {
            stringBuilder.Append("</color>");
        }

        if (active != Effect.Summoning)
        {
            stringBuilder.Append("<color=#808080ff>");
        }

        stringBuilder.Append("<b>Summoning Elixir</b>: Increase summoning efficiency by ");
        stringBuilder.Append(GetBonusMult(bonus_summon));
        stringBuilder.AppendLine(". Increases with Liquid Shadows spent in this Exile.");

        if(active != Effect.Summoning)
        {
            stringBuilder.Append("</color>");
        }

        if (active != Effect.Pet)
        {
            stringBuilder.Append("<color=#808080ff>");
        }

        stringBuilder.Append("<b>Pet Elixir</b>: Increase pet ability power by ");
        stringBuilder.Append(GetBonusMult(bonus_pet));
        stringBuilder.AppendLine(". Increases with maximum level of pet in this Exile.");

        if(active != Effect.Pet)
        {
            stringBuilder.Append("</color>");
        }


        if (active != Effect.Shadow)
        {
            stringBuilder.Append("<color=#808080ff>");
        }

        stringBuilder.Append("<b>Shadow Elixir</b>: Increase all Liquid Shadows income by ");
        stringBuilder.Append(GetBonusMult(bonus_shadow));
        stringBuilder.AppendLine(". Increases with current amount of Liquid Shadows.");

        if(active != Effect.Shadow)
        {
            stringBuilder.Append("</color>");
        }

        stringBuilder.Append("Liquid Shadow spent: ");
        // ClassBonusStacks is the value this class reports to the player as Liquid Shadow spent.
        stringBuilder.AppendLine(GameManager.Instance.CurrentHero.ClassBonusStacks.Value.ToReadableString());

        stringBuilder.Append(AdditionalDescription());

        return (stringBuilder).ToString();
    }

    public override string Description_text()
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.Append("<b>");
        stringBuilder.Append(Name);
        stringBuilder.AppendLine("</b>");
        stringBuilder.AppendLine();


        stringBuilder.AppendLine("Requires: ");

        // With more than one required class, the names are joined by " / ".
        if(RequedClasses.Count > 0)
        {
            stringBuilder.Append("Class ");
            if(RequedClasses.Count > 1)
            {
                stringBuilder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[0]).Hero.Name);
                for(int i = 1;i < RequedClasses.Count;i++)
                {
                    stringBuilder.Append(" / ");
                    stringBuilder.Append(GameManager.Instance.CurrentHero.HeroPanel.Find(RequedClasses[i]).Hero.Name);
                }
            }
        }
        stringBuilder.AppendLine();

        stringBuilder.Append("Level ");
        stringBuilder.AppendLine( LevelReq.ToString());

        // Unlock conditions are listed only while the class is still locked.
        if(!Unlocked)
        {
            foreach(ConditionUnlock c in Conditions2Unlock)
            {
                stringBuilder.AppendLine(c.Preview());
            }
        }

        stringBuilder.AppendLine();

        stringBuilder.AppendLine("Increase profits with Liquid Shadow spent.");
        stringBuilder.AppendLine("Can activate one of the three bonuses by using the cauldron. 1. Increase Incantation efficiency depending on amount of spells cast in this run. 2. Increase Summon efficiency depending on amount of Laboratories. 3. Increase Pet Ability power depending on Pet's maximum level in this run.");
        stringBuilder.AppendLine();

        stringBuilder.Append(Description);
                
        return (stringBuilder).ToString();
    }
}
