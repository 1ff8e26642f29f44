/*
 * Companion that auto-clicks and multiplies profit by a factor driven by the idle bonus and pet
 * level. ApplyEffects starts the auto-click effect and applies the idle profit multiplier. Each
 * frame, update advances the clicker, recomputes the multiplier and grants experience for whole
 * seconds spent in idle mode. Offline time is converted directly into experience, auto-click
 * statistics and mana.
 */
using System.Text;
using UnityEngine;

public class ZombieWarrior : Pet
{
    EffectAutoClick auto_click;

    SimpleEffect idle_effect;

    //state
    BigNumber bonus;

    /// <summary>
    /// Tracks whether idle mode was active on the previous frame, so time before entering idle is
    /// never counted.
    /// </summary>
    bool was_active;

    /// <summary>
    /// Session time in whole seconds at the last idle experience grant.
    /// </summary>
    ulong prev_time;

    public override void Init()
    {
        base.Init();
        Name = "Zombie";
        NameKey = PetNames.ZombieWarrior;
        LevelReq = 7;
        Feature = "Increases profits based on a power function of your idle bonus, augmented by pet's level. AutoClick 1 times per sec, with autoclicks claiming your manual click shard pool. Click profit equals to 50% character click profit, has a critical chance of 20% with 900% increased profit.";
        ExpDescription = "Gains experience through his autoclicks and extra experience each sec if Idle mode is active.";
        Description = "An undead servant brought back to life. Increases your profit bonus and grows stronger over time.";

        // Unlocks after one hour (3600 seconds) in idle mode.
        Conditions2Unlock.Add(new ConditionUnlockMore("Base.IdleTimeSession", "3600", "Reach time in idle mode 1h", false));

        auto_click = new EffectAutoClick(1f, 0.5f, 20f, 9f, true, true);
        auto_click.PetClick = true;
        auto_click.PetExp = 0.5f;
        auto_click.ShardDrop = 1f;

        // Linear profit effect that starts neutral at a multiplier of 1. update_idle_effect sets
        // its real value.
        idle_effect = new SimpleEffect();
        idle_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        idle_effect.target = GameManager.Instance.Profit;
        idle_effect.add = 0d;
        idle_effect.mult = 1d;
    }

    public override void ApplyEffects()
    {
        auto_click.Apply();

        update_idle_effect();

        idle_effect.Apply();

        // update_exp_idle takes a new snapshot on idle entry anyway, so this initial value only
        // matters if idle is already tracked as active.
        prev_time = Statistic.TimeSession.ValueInt;
    }

    public override void update()
    {
        auto_click.Update();
        update_idle_effect();
        update_exp_idle();
    }

    void update_exp_idle()
    {
        if (GameManager.Instance.Idle.IdleActive)
        {
            // On the first idle frame only the snapshot is taken. Later frames grant 0.5
            // experience (before ExpBonus) per elapsed whole second. Example: 3 seconds give 1.5.
            if (was_active)
            {
                if (Statistic.TimeSession.ValueInt > prev_time)
                {
                    var sec = Statistic.TimeSession.ValueInt - prev_time;
                    prev_time = Statistic.TimeSession.ValueInt;
                    AddExpConst(ExpBonus.ApplyModOnVar(0.5) * sec);
                }
            }
            else
            {
                prev_time = Statistic.TimeSession.ValueInt;
                was_active = true;
            }
        }
        else
        {
            // Leaving idle resets the flag, so re-entering takes a fresh snapshot rather than
            // counting the time spent away.
            was_active = false;
        }
    }

    void update_idle_effect()
    {
        // The exponent on level is 0.6875 × log10 of the idle bonus. Example: idle bonus 100,
        // level 10 and ability power 1 give 10^1.375 ≈ 23.7, times 2, times 0.00015 ≈ 0.0071, so
        // bonus ≈ 1.007. An idle bonus of 1 makes the level term 1.
        bonus = 1d + 0.00015f * (Level.Value.Pow(GameManager.Instance.Idle.IdleBonus.Value.Log10() * 0.6875) * (1d + GetAbilityPower().Pow(0.6f)));

        idle_effect.mult = bonus;
        idle_effect.Update();
    }

    public override void OfflineWork(int sec)
    {
        // Offline experience is double the idle rate: 1 per second before ExpBonus.
        AddExpConst(ExpBonus.ApplyModOnVar(0.5) * 2d * sec);

        Statistic.AutoClicks.Change(sec);
        Statistic.Change(Statistic.AutoClicksTotal, sec);

        // Each offline second yields an autoclick's 50% of click profit, × 2.8 for its crits (80% × 1
        // + 20% × 10). Example: 3600 seconds yield 5040 × click profit.
        var click_profit = GameManager.Instance.Orb.click_profit.Value * 0.5f * 2.8f;
        GameManager.Instance.ManaChange(click_profit * sec);
    }

    public override void DisableAll()
    {
        // Only the profit multiplier is deleted here.
        idle_effect.Delete();
    }

    public override string Tips_text()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(base.Tips_text());
        stringBuilder.Append("Increase profits by ");
        stringBuilder.Append(GetBonusMult(bonus));
        stringBuilder.AppendLine(". Based on power function of your idle bonus, augmented by pet's level.");
        stringBuilder.AppendLine("AutoClick 1 times per sec, with autoclicks claiming your manual click shard pool. Click profit equals 50% character click profit, has a critical chance of 20% with 900% increased profit.");

        stringBuilder.Append(AdditionalDescription());

        return stringBuilder.ToString();
    }
}
