/*
 * Multiplies profit by a bonus that grows with pet level and ability power. On a period that
 * depends on how many mana sources are owned, it also raises one random owned source by a level.
 * Each frame, update advances two clocks. One grants experience about every second based on the
 * hero's level and refreshes the cost cap for eligible sources. The other, sped up by the pet's
 * charge boost, fills the ability bar and triggers source upgrades when it reaches the period.
 * OfflineWork repeats the same experience, period and upgrade steps for the offline seconds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Homunculus : Pet
{
    SimpleEffect effect;

    float time_update, time_up_building;
    bool applied;

    BigNumber bonus;

    Vector3 text_position;
    Color color;

    /// <summary>
    /// Caps the buying cost a source may have to be picked: ManaAllTime * total_mana_mult,
    /// refreshed each second and offline.
    /// </summary>
    BigNumber max_building_cost;

    /// <summary>
    /// When set, only these visuals are candidates for upgrades; when null, all buildings are
    /// candidates.
    /// </summary>
    public List<BuildingVisual> targets;

    int period = 1;
    /// <summary>
    /// Exponent on total sources in the period formula; a higher value makes the period grow faster
    /// with ownership.
    /// </summary>
    public float period_factor = 0.6f;
    /// <summary>
    /// Setting this to 0 removes the cost cap, so any owned source can be picked.
    /// </summary>
    public int total_mana_mult = 10;

    public Homunculus() { }

    public override void Init()
    {
        base.Init();

        Name = "Homunculus";
        NameKey = PetNames.Homunculus;
        LevelReq = 12;
        Feature = "Increase profits, grants a mana source level periodically, period based on number of sources owned.";
        ExpDescription = "Gain exp each seconds, depending on Character's level.";
        Description = "An artificial humanoid created through magic. Gains experience depending on Character's level. Increases Character's ability power and grants mana sources periodically.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Base.TotalBuildings", "1e3", "Reach total mana sources "));

        text_position = GameManager.Instance.CurrentPet.transform.position -
                        new Vector3(-1.2f, 1.0f, 0);
        text_position.z = 0;
        color = new Color(169.0f / 255f, 51.0f / 255f, 51.0f / 255f);

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.parameter = null;
        effect.add = 0;
        effect.mult = 1;
    }

    public override void ApplyEffects()
    {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;

        recalculate_period();
        // The period is recalculated whenever the source total changes, including each upgrade
        // this pet makes. DisableAll removes this subscription.
        Statistic.TotalBuildings.OnChange += recalculate_period;

        UpdateEffect();
        time_update = time_up_building = 0;
        max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
        effect.Apply();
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
        // Example: 1000 sources give 1000^0.6 ≈ 63.1, so the period is 63 s at ability power 1.
        // The period is never below 1 s, which also keeps the divisions by period in update valid.
        return Mathf.Max((int)(Statistic.TotalBuildings.Value.Pow(period_factor) / GetAbilityPower()).ToDouble(), 1);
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
        // The charge boost speeds up only the upgrade clock, not experience.
        time_up_building += Time.deltaTime * GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;

        if (time_update >= 1)
        {
            update_exp(time_update);
            // Reset to 0 rather than reduced by one, so time beyond a second is not carried over.
            time_update = 0;

            max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
        }

        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = time_up_building / period;

        if (time_up_building >= period)
        {
            up_building(time_up_building);
            // Removes whole periods only. For example, period 63 and 130 s elapsed removes 126 s
            // and leaves 4 s.
            time_up_building -= period * ((int)time_up_building / period);
        }
    }

    /// <summary>
    /// Converts whole seconds for the offline path to the float overload.
    /// </summary>
    void update_exp(int sec)
    {
        float time = sec;
        update_exp(time);
    }

    void update_exp(float time)
    {
        // Example: hero level 150 gives 0.75 + 2 = 2.75 experience per second before ExpBonus.
        AddExpConst(ExpBonus.ApplyModOnVar(0.75f + GameManager.Instance.CurrentHero.Level.ValueInt / 75f) * time);
    }

    void update_effect()
    {
        bonus = 1 + (0.25f * Level.ValueInt) * GetAbilityPower();
        effect.mult = bonus;
        effect.Update();
    }

    public override void DisableAll()
    {
        effect.Delete();
        UnsubscribeAP();
        Statistic.TotalBuildings.OnChange -= recalculate_period;
        applied = false;

        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    bool up_building()
    {
        List<BuildingVisual> visuals = new List<BuildingVisual>();

        // FindAll below returns a new list, so filtering never alters targets itself.
        if (targets == null)
            visuals.AddRange(GameManager.Instance.Buildings);
        else
            visuals = targets;

        // A source qualifies if it is owned (level above 0) and its current cost is within the
        // cap, or if the cap is disabled by a zero multiplier.
        visuals = visuals.FindAll(x => x.building.Level.ValueInt > 0 && (x.building.cost_current <= max_building_cost || total_mana_mult == 0));

        if (visuals != null && visuals.Count > 0)
        {
            Building building = visuals[UnityEngine.Random.Range(0, visuals.Count)].building;
            building.Level.Change(1);
            Statistic.TotalBuildings.Change(1);
            return true;
        }

        // With no qualifying source, nothing is upgraded and "Failed" floats up at text_position.
        Fail();
        return false;
    }

    void up_building(float time)
    {
        // Hands the elapsed time, the period calculation and the single-upgrade step to the hero's
        // UpBuilding.
        GameManager.Instance.CurrentHero.UpBuilding(time, recalc, up_building);
    }

    void Fail()
    {
        GameManager.Instance.AnimatedText.TextUp("Failed", text_position, color);
    }

    public override void OfflineWork(int sec)
    {
        update_exp(sec);
        recalculate_period();
        max_building_cost = Statistic.ManaAllTime.Value * total_mana_mult;
        up_building(sec);
    }

    public override string Tips_text()
    {
        StringBuilder tip = new StringBuilder();
        tip.Append(base.Tips_text());

        tip.Append("Increase profits by ");
        tip.Append(GetBonusMult(bonus));
        tip.AppendLine(".");

        tip.Append("Every ");
        // Dividing by the boost converts the period into real seconds.
        tip.Append(GetBonusAdditive(period / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat));
        tip.Append(" sec increase level of random mana source by 1. At least 1 mana source must be purchased. ");

        if (total_mana_mult > 0)
        {
            tip.Append("Buying cost mustn't exceed ");
            tip.Append(GetBonusAdditive(max_building_cost));
            tip.Append(" mana. ");
        }
        tip.Append("Period depends on number of sources owned.");

        tip.AppendLine("Earns experience over time.");

        tip.Append(AdditionalDescription());
        return tip.ToString();
    }

    public override string Progress_Text()
    {
        StringBuilder progress = new StringBuilder();

        progress.Append("Time left ");
        // The cast truncates the remaining charge before it is divided by the boost.
        progress.Append((int)(period - time_up_building) / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat);
        progress.AppendLine(" sec");

        progress.Append("Yield 1 mana source");


        return progress.ToString();
    }
}
