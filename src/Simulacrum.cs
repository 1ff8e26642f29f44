/*
 * Companion that multiplies profit by a level-scaled factor, adds a fixed 10% to resource jar
 * accumulation, and on a timer raises the level of one random owned mana source. Init builds the
 * unlock rules and a neutral profit effect. ApplyEffects attaches both effects, subscribes to
 * building-count changes and sets applied, which gates update. DisableAll undoes those steps. Each
 * frame, update grants experience once per second, refreshes the cost cap, and advances a charge
 * timer scaled by the ability boost; a full charge goes to the hero's UpBuilding along with recalc
 * and the single-upgrade callback.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Simulacrum : Pet
{
    /// <summary>
    /// Charge length in boosted seconds, at least 1. It grows with the square root of owned sources
    /// and shrinks with ability power.
    /// </summary>
    int period = 1;
    public float period_factor = 0.5f;

    /// <summary>
    /// Cost cap multiplier against all-time mana. Zero turns the cap off in both the upgrade filter
    /// and the tooltip.
    /// </summary>
    public int total_mana_mult = 500;

    SimpleEffect effect;

    SimpleEffect effect_jars;

    float time_update;

    float time_up_building;

    /// <summary>
    /// Optional pool of candidate sources. When null, every building in GameManager is considered.
    /// FindAll builds a new list, so filtering never changes this list.
    /// </summary>
    public List<BuildingVisual> targets;

    /// <summary>
    /// Set by ApplyEffects and cleared by DisableAll. update does nothing while this is false, so
    /// timers never run before the effects exist.
    /// </summary>
    bool applied;

    //state
    BigNumber bonus;

    Vector3 text_position;

    Color color;

    /// <summary>
    /// Highest buying cost a source may have and still be chosen. It is refreshed once per real
    /// second in update.
    /// </summary>
    BigNumber max_building_cost;

    public override void Init()
    {
        base.Init();
        Name = "Simulacrum";
        NameKey = PetNames.Simulacrum;
        LevelReq = 84;
        Feature = "Increase profits, grants a mana source level periodically with period based on number of sources owned. Increases resource jars accumulation speed by 10% (constant).";
        ExpDescription = "Gain exp each second, depending on Character's level.";
        Description = "Utilizing new knowledge brought about by the age of time traveling, sorcerers around the world began experimenting further with the Homunculi. These new Simulacrums are much more than the pale copies of human beings the homunculi were - the intelligence they possess sometimes even surpasses those of their creators.";
        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;

        // The Homunculus at level 100 is a prerequisite, looked up by NameKey among the pet panel
        // entries.
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Homunculus).Pet;
        reqPetLevel = 100;

        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.intelligence.parameter.Level, "30", "Intelligence "));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.patience.parameter.Level, "10", "Patience "));

        Conditions2Unlock.Add(new ConditionUnlockMore("Base.TotalBuildings", "1.2e4", "Reach total mana sources "));

        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1f, 0f);
        text_position.z = 0f;
        color = new Color(169f / 255f, 51f / 255f, 51f / 255f);

        // Linear effect on Profit that starts at a neutral multiplier of 1. update_effect sets the
        // real value before ApplyEffects applies it.
        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.parameter = null;
        effect.add = 0d;
        effect.mult = 1d;
    }

    public override void ApplyEffects()
    {
        // Copy of the jars effect with a constant 1.1 multiplier, which gives the +10%. It is
        // rebuilt on every apply, so a later DisableAll deletes that instance.
        effect_jars = new SimpleEffect(GameManager.Instance.Resources.JarsEff);
        effect_jars.mult = 1.1d;

        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;

        // The period must be valid before the first update divides by it for the fill amount.
        recalculate_period();

        // Every level added by up_building changes TotalBuildings, so the period is recomputed
        // after each upgrade.
        Statistic.TotalBuildings.OnChange += recalculate_period;

        time_update = 0f;
        time_up_building = 0f;
        max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;

        // The bonus is computed before effect.Apply so the first applied multiplier is already
        // correct.
        UpdateEffect();

        effect.Apply();

        effect_jars.Apply();

        applied = true;

        SubscribeAP();
    }
    public override void UpdateEffect()
    {
        update_effect();
        recalculate_period();
    }

    int recalc()
    {
        // Example: 10000 sources and ability power 2 give sqrt(10000) / 2 = 50 seconds. With 1
        // source and power 4, the result truncates to 0 and is clamped to 1.
        return Mathf.Max((int)((Statistic.TotalBuildings.Value.Pow(period_factor)) / AbilityPower.Value).ToDouble(), 1);
    }

    void recalculate_period()
    {
        period = recalc();
    }

    public override void update()
    {
        if (!applied)
            return;

        time_update += Time.deltaTime;

        // Charge advances faster than real time by ChargeAbilityBoost. Experience in time_update
        // uses unscaled time.
        time_up_building += Time.deltaTime * GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;

        if (time_update >= 1f)
        {
            update_exp(time_update);
            time_update = 0f;

            // Example: with 2e6 all-time mana and the default 500, sources costing up to 1e9
            // remain eligible.
            max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
        }

        // The ability bar fills from 0 to 1 over one period.
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = time_up_building / period;

        if (time_up_building >= period)
        {
            up_building(time_up_building);

            time_up_building -= period * ((int)time_up_building / period);
        }
    }

    void update_exp(int sec)
    {
        float time = sec;
        update_exp(time);
    }

    void update_exp(float time)
    {
        // Experience per second is 1 plus 1% of the hero's level, before ExpBonus. Example: hero
        // level 50 gives 1.5 × time.
        AddExpConst(ExpBonus.ApplyModOnVar(1f + GameManager.Instance.CurrentHero.Level.ValueInt / 100f) * time);
    }

    void update_effect()
    {
        // Example: level 10 with ability power 1 gives 1 + 50 = 51, shown as the profit
        // multiplier.
        bonus = 1d + (5f * Level.ValueInt) * GetAbilityPower();
        effect.mult = bonus;
        effect.Update();
    }

    public override void DisableAll()
    {
        // Teardown mirrors ApplyEffects: both effects go, the subscriptions are removed, and
        // applied is cleared before the UI is hidden.
        effect.Delete();
        effect_jars.Delete();

        UnsubscribeAP();

        Statistic.TotalBuildings.OnChange -= recalculate_period;

        applied = false;

        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    /// <summary>
    /// Levels one random eligible source by 1 and returns true. It shows "Failed" and returns false
    /// when no source is eligible. A source is eligible if it is owned (level above 0) and
    /// affordable under the cap.
    /// </summary>
    bool up_building()
    {
        List<BuildingVisual> visualBuildings = new List<BuildingVisual>();
        if (targets == null)
        {
            visualBuildings.AddRange(GameManager.Instance.Buildings);
        }
        else
        {
            visualBuildings = targets;
        }

        visualBuildings = visualBuildings.FindAll(x => x.building.Level.ValueInt > 0 && (x.building.cost_current <= max_building_cost || total_mana_mult == 0));

        if (visualBuildings != null && visualBuildings.Count > 0)
        {
            //choose random upgradable
            var building = visualBuildings[Random.Range(0, visualBuildings.Count)].building;

            building.Level.Change(1);
            // The statistic is bumped along with the building so the count, and through OnChange
            // the period, stays in step.
            Statistic.TotalBuildings.Change(1);

            return true;
        }
        else
        {
            Fail();
            return false;
        }
    }

    void up_building(float time)
    {
        // The elapsed charge, the period function and the single-upgrade callback are passed on.
        // How many upgrades result is decided by UpBuilding.
        GameManager.Instance.CurrentHero.UpBuilding(time, recalc, up_building);
    }

    void Fail()
    {
        GameManager.Instance.AnimatedText.TextUp("Failed", text_position, color, -1.2f);
    }

    /// <summary>
    /// Offline time is used in order: experience, then a fresh period, then the upgrades for those
    /// seconds.
    /// </summary>
    public override void OfflineWork(int sec)
    {
        update_exp(sec);
        recalculate_period();
        max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
        up_building(sec);
    }

    public override string Tips_text()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(base.Tips_text());
        stringBuilder.Append("Increase profits by ");
        stringBuilder.Append(GetBonusMult(bonus));
        stringBuilder.AppendLine(".");
        stringBuilder.Append("Every ");
        // The period is divided by the boost so the tooltip shows real seconds. Example: period 50
        // with boost 2 shows 25.
        stringBuilder.Append(GetBonusAdditive(period / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat));
        stringBuilder.Append(" sec increase level of random mana source by 1. At least 1 mana source must be purchased. ");
        if (total_mana_mult > 0)
        {
            stringBuilder.Append("Buying cost mustn't exceed ");
            stringBuilder.Append(GetBonusAdditive(max_building_cost));
            stringBuilder.Append(" mana. ");
        }
        stringBuilder.Append("Period depends on number of sources owned. Increases resource jars accumulation speed by 10% (constant).");
        stringBuilder.AppendLine("Earns experience over time.");

        stringBuilder.Append(AdditionalDescription());

        return stringBuilder.ToString();
    }

    public override string Progress_Text()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append("Time left ");
        // The cast truncates the remaining charge before the float division. Example: period 50,
        // charge 10.7, boost 2 gives 39 / 2 = 19.5.
        stringBuilder.Append((int)(period - time_up_building) / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat);
        stringBuilder.AppendLine(" sec");
        stringBuilder.Append("Yield 1 mana source");

        return stringBuilder.ToString();
    }
}
