/*
 * Gives the pet three effects. A profit multiplier grows as a power of the idle bonus, with pet
 * level as the base. A shard pool progress multiplier grows with level. An autoclicker fires each
 * second. Each frame, update runs the autoclicker, recomputes the profit multiplier and grants
 * experience while idle mode is active. It measures idle mode through session-time deltas since
 * the previous check. ApplyEffects must run first: it sets both multipliers, applies the effects
 * and records the starting session time. OfflineWork grants fixed per-second experience, autoclick
 * statistics and mana.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class RisenGiant : Pet
{
    EffectAutoClick auto_click;
    SimpleEffect idle_effect;
    SimpleEffect pool_effect;

    BigNumber bonus;
    BigNumber bonus_sec;
    /// <summary>
    /// Whether idle mode was active on the previous frame; used to skip time that passed before
    /// idle mode began.
    /// </summary>
    bool was_active;
    /// <summary>
    /// Session time at the last idle experience grant.
    /// </summary>
    ulong prev_time;

    public RisenGiant()
    {
    }

    public override void Init()
    {
        base.Init();
        Name = "Risen Giant";
        NameKey = PetNames.RisenGiant;
        LevelReq = 82;
        Feature = "Increases profits based on a power function of your idle bonus, augmented by pet's level. Increases Shard pool efficiency based on Pet level. AutoClick 1 times per sec, with autoclicks claiming your manual click shard pool. Click profit equals to character click profit, has a critical chance of 30% with 1200% increased profit.";
        ExpDescription = "Gains experience through his autoclicks.";
        Description = "If the common zombie could be regarded as infantry, the Giant would be an elite shocktrooper. Large, powerful and extremely resilient, they sow terror across entire battlefields. An empowered zombie, he clicks harder, increases manapool efficiency and yield a profit bonus based on idle multiplier.";
        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.ZombieWarrior).Pet;
        reqPetLevel = 100;
        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.patience.parameter.Level, "40", "Patience "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.IdleTimeSession", "10800", "Reach time in idle mode 3h", false));

        // Autoclick marked as a pet click, giving half experience per click and a shard drop
        // factor of 1.
        auto_click = new EffectAutoClick(1f, 1f, 30f, 12f, true, true, 1f, null);
        auto_click.PetClick = true;
        auto_click.PetExp = 0.5f;
        auto_click.ShardDrop = 1f;
        idle_effect = new SimpleEffect();
        idle_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        idle_effect.target = GameManager.Instance.Profit;
        idle_effect.add = 0;
        idle_effect.mult = 1;

        pool_effect = new SimpleEffect();
        pool_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        pool_effect.target = GameManager.Instance.Scrolls.PoolProgress;
        pool_effect.add = 0;
        pool_effect.mult = 1;
    }

    public override void ApplyEffects()
    {
        UpdateEffect();
        auto_click.Apply();
        idle_effect.Apply();
        pool_effect.Apply();
        SubscribeAP();
        prev_time = Statistic.TimeSession.ValueInt;
    }
    public override void update()
    {
        auto_click.Update();
        update_idle_effect();
        update_exp_idle();
    }

    private void update_exp_idle()
    {
        if (GameManager.Instance.Idle.IdleActive)
        {
            // Grants 0.5 experience, after modifiers, per unit of session time elapsed; the
            // greater-than check keeps the unsigned subtraction from wrapping.
            if (was_active)
            {
                if (Statistic.TimeSession.ValueInt > prev_time)
                {
                    ulong dif = Statistic.TimeSession.ValueInt - prev_time;
                    prev_time = Statistic.TimeSession.ValueInt;
                    AddExpConst(ExpBonus.ApplyModOnVar(0.5) * dif);
                }
            }
            else
            {
                // On the first idle frame only the start time is recorded, so no time from before
                // idle mode is paid.
                prev_time = Statistic.TimeSession.ValueInt;
                was_active = true;
            }
        }
        else
        {
            was_active = false;
        }
    }

    public override void UpdateEffect()
    {
        update_pool_effect();
        update_idle_effect();
    }

    private void update_pool_effect()
    {
        // E.g. level 20 with ability power 1 gives 1 + 0.05 * 20 * 2 = 3.
        bonus_sec = 1 + 0.05f * Level.ValueInt * (1 + GetAbilityPower().Pow(0.35f));
        pool_effect.mult = bonus_sec;
        pool_effect.Update();
    }

    private void update_idle_effect()
    {
        // The exponent is log10(IdleBonus) * 0.6875, e.g. level 20 (base 30) and idle bonus 10000
        // give 30^2.75 ≈ 11550, * 0.00035 ≈ 4.04, * 2 at power 1 ≈ 8.09, so bonus ≈ 9.09; an idle
        // bonus of 1 leaves only 1.0007.
        bonus = 1 + 0.00035f * (1.5f * Level.Value).Pow(GameManager.Instance.Idle.IdleBonus.Value.Log10() * 0.6875f) * (1 + GetAbilityPower().Pow(0.6f));
        idle_effect.mult = bonus;
        idle_effect.Update();
    }

    public override void OfflineWork(int sec)
    {
        // One autoclick per offline second; each second pays 2 * 0.5 base experience and a fixed
        // 2.8 times the click profit.
        AddExpConst(ExpBonus.ApplyModOnVar(0.5) * 2 * sec);
        Statistic.AutoClicks.Change(sec);
        Statistic.Change(Statistic.AutoClicksTotal, sec);
        BigNumber clickProfit = GameManager.Instance.Orb.click_profit.Value * 2.8f;
        GameManager.Instance.ManaChange(clickProfit * sec);
    }

    public override void DisableAll()
    {
        UnsubscribeAP();
        idle_effect.Delete();
        pool_effect.Delete();
    }

    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Increase profits by ");
        sb.Append(GetBonusMult(bonus));
        sb.AppendLine(". Based on power function of your idle bonus, augmented by pet's level.");
        sb.Append("Shards pool efficiency increase by ");
        sb.Append(GetBonusMult(bonus_sec));
        sb.AppendLine(".");
        sb.AppendLine("AutoClick 1 times per sec, with autoclicks claiming your manual click shard pool. Click profit equals character click profit, has a critical chance of 30% with 1200% increased profit.");

        sb.Append(AdditionalDescription());
        return sb.ToString();
    }
}
