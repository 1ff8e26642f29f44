/*
 * Implements a tier 2 pet that multiplies offline production by a level-based bonus. While idle
 * mode is off, it also applies a profit bonus that grows with idle-mode session time, and every 5
 * seconds it charges each non-shards spell by 2%. ApplyEffects sets the applied flag that gates
 * update. From then on, update toggles the profit effect as idle mode changes and grants
 * experience for whole elapsed seconds. DisableAll removes both effects and clears the flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Ebonsand : Pet
{
    /// <summary>
    /// Seconds per experience grant and per spell charge.
    /// </summary>
    private float time_update_exp = 1f;
    private float time_update_charge = 5f;

    private BigNumber bonus = 1;
    private BigNumber offline_bonus = 1;
    private SimpleEffect effect;
    private SimpleEffect offline;

    /// <summary>
    /// Gate for update, set by ApplyEffects and cleared by DisableAll.
    /// </summary>
    private bool applied = false;
    private float timer_exp;
    private float timer_charge;
    /// <summary>
    /// Records whether the idle-dependent profit effect is currently applied.
    /// </summary>
    private bool appliedOffline;


    public override void Init()
    {
        base.Init();
        this.Name = "Ebonsand Behemoth";
        this.NameKey = PetNames.Ebonsand;
        this.LevelReq = 98;
        this.Feature = "Offline production increases" +
                       ". Charge non-shards spells" +
                       ". While Idle Mode is off, profits" +
                       " increase with time spent in idle mode.";
        this.ExpDescription = "Experience gained per second depends, more if idle mode off." +
                              " Doesn't gain experience offline.";
        this.Description = "A powerful vassal of the Umbramancers, these towering monstrosities are used by them for a sole purpose - casting a pitch-black, engulfing shadow across entire cities, amplifying their already potent skills to new heights.";
        this.grow_base = SpecConsts.pet_grow_base_tier2;
        this.Tier = 2;
        // The prerequisite pet is looked up by name key among the pet panel entries.
        this.reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find (delegate(PetChoose x) {
            return x.Pet.NameKey == PetNames.ShadowStalker;
        } ).Pet;
        this.reqPetLevel = 100;
        this.Conditions2Reqs = new List<ConditionUnlock> ();
        this.Conditions2Reqs.Add (new ConditionUnlockVariable (GameManager.Instance.AttributeManager.Panel.intelligence.parameter.Level, "50", "Intelligence ", true));
        this.Conditions2Reqs.Add (new ConditionUnlockVariable (GameManager.Instance.AttributeManager.Panel.mastery.parameter.Level, "50", "Mastery ", true));
        this.Conditions2Unlock.Add(new ConditionUnlockMore("Base.PlayedTime", "4800", "Time played this Exile more than 1h 20min", false, default(BigNumber), false));
        
        this.Conditions2Unlock.Add(new ConditionUnlockMore("Base.IdleTimeSession", "1800", "Time spent with active idle mode less than 30m", false, default(BigNumber), true));
        
        // The OfflineProduction effect carries bonus, and the Profit effect carries offline_bonus.
        this.effect = new SimpleEffect(GameManager.Instance.OfflineProduction);

        this.offline = new SimpleEffect(GameManager.Instance.Profit);
        
        this.appliedOffline = false;
    }

    private void ApplyOffline()
    {
        // offline_bonus is computed before it is assigned as mult, so the effect starts at the
        // current value.
        RecalculateOfflineBonus();
        offline.mult = offline_bonus;
        offline.Apply();
        appliedOffline = true;
    }

    private void RemoveOffline()
    {
        offline.Delete();
        appliedOffline = false;
    }

    private void UpdateOffline()
    {
        if (appliedOffline)
        {
            RecalculateOfflineBonus();
            offline.Update();
        }
    }

    private void RecalculateOfflineBonus()
    {
        // Computes 1 + (log10(idle/7200 + 1) + 1)^2.5 * power^0.5. With power 1, 0 idle seconds
        // give 2; 64800 s give log10(10) + 1 = 2 and 2^2.5 ≈ 5.66, so about 6.66.
        offline_bonus = 1 + Math.Pow((Statistic.TimeIdleSession.Value / 7200 + 1).Log10() + 1, 2.5) * GetAbilityPower().Pow(0.5f);

    }


    public override void update()
    {
        if (!this.applied)
            return;

        // The profit effect stays on only while idle mode is off; checking every frame makes a
        // switch take effect at once.
        if (!GameManager.Instance.Idle.IdleActive && !appliedOffline)
        {
            ApplyOffline();
        }
        else if (GameManager.Instance.Idle.IdleActive && appliedOffline)
        {
            RemoveOffline();
        }

        if(this.timer_exp >= this.time_update_exp)
        {
            // All whole seconds are paid at once; subtracting mult equals mult periods only
            // because the period is 1. Example: timer 2.3 grants ExpBonus(4), times 5 with idle
            // mode off, and leaves 0.3.
            int mult = (int)(this.timer_exp / this.time_update_exp);
            this.timer_exp -= mult;
            AddExpConst(ExpBonus.ApplyModOnVar(2*mult)*(GameManager.Instance.Idle.IdleActive ? 1 : 5));
        }

        // At most one charge happens per frame, so a long frame leaves the excess for later
        // frames.
        if(this.timer_charge >= this.time_update_charge)
        {
            this.timer_charge-= this.time_update_charge;
            this.ChargeSpells();
        }

        this.timer_exp += Time.deltaTime;
        this.timer_charge += Time.deltaTime;
    }

    public override void ApplyEffects()
    {
        // The multiplier is set before Apply so the effect starts with the level bonus.
        UpdateEffect();
        this.effect.Apply();
        Statistic.TimeSession.OnChange += UpdateOffline;
        SubscribeAP();
        this.timer_charge = this.timer_exp = 0f;
        this.applied = true;
    }

    public override void UpdateEffect()
    {
        // Power 1 at level 1 gives 1 + 1.5 = 2.5.
        this.bonus = 1 + 1.5 * Level.Value.Pow(1.35f) * GetAbilityPower();
        this.effect.mult = this.bonus;
        this.effect.Update();
    }

    public override void DisableAll()
    {
        this.effect.Delete();
        Statistic.TimeSession.OnChange -= UpdateOffline;
        // The guard keeps the profit effect from being deleted when it was never applied.
        if (appliedOffline)
        {
            RemoveOffline();
        }
        UnsubscribeAP();
        this.applied = false;
    }

    public override string Tips_text()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.Tips_text());
        builder.Append("Offline production increase by ");
        builder.Append(GetBonusMult(this.bonus));
        builder.AppendLine(". Increases by level.");
        builder.Append("Every ");
        builder.Append(time_update_charge.ToString("F0"));
        builder.AppendLine(" sec charge all non-shards spells by 2%");
        builder.Append("While Idle Mode is off, profits increase by ");
        builder.Append(GetBonusMult(this.offline_bonus));
        builder.AppendLine(". Increases with time spent in idle mode.");
        builder.AppendLine("Experience gained per second, x5 experience if idle mode off. Doesn't gain experience offline.");
        builder.Append(AdditionalDescription());

        return builder.ToString();
    }

    private void ChargeSpells()
    {
        // Only scrolls with a spell that is not shard-building are charged, each by FullBuild/50,
        // i.e. 2% of a full build.
        List<Scroll> spells = GameManager.Instance.Scrolls.Scrolls.FindAll(x => x.spell != null && !x.spell.ShardsBuilding);
        if (spells.Count > 0)
            for(int i = 0; i < spells.Count; i++)
            {
                spells[i].spell.AddProgressBuild(spells[i].spell.FullBuild/50f, false);
            }
    }

}
