/*
 * Companion that pays a periodic lump of void mana and multiplies void mana profit, both scaled by
 * pet level and ability power. Init creates a timed void mana effect and a multiplier on
 * VoidManaManager.Power. ApplyEffects sizes both before applying them and subscribes to session
 * void mana and Void Entity collection. Collecting entities fills an experience pool, which update
 * drains gradually into experience while it rescales the payout and period every frame. There is
 * no OfflineWork override.
 */
using System.Text;
using UnityEngine;

public class Voidfiend : Pet
{
    /// <summary>
    /// Real seconds between payouts. It is recomputed every frame as 10 divided by the ability
    /// boost.
    /// </summary>
    float period = 10f;

    EffectAddVoidMana effect;

    SimpleEffect effect_vp;

    BigNumber profit = 0d;

    BigNumber profit_vp = 0d;

    Vector3 text_position;

    Color color;

    /// <summary>
    /// Experience already earned but not yet granted. It is filled in bulk by update_exp and
    /// released over time by update.
    /// </summary>
    BigNumber exp_pool;

    /// <summary>
    /// Last seen Void Entity collection count, used to turn the cumulative statistic into per-event
    /// deltas.
    /// </summary>
    ulong prev_collectable;

    public override void Init()
    {
        base.Init();
        Name = "Voidfiend";
        NameKey = PetNames.Voidfiend;
        LevelReq = 30;
        Feature = "Periodically yields void mana based on Pet level and Void Mana earned from a single Void Entity.";
        ExpDescription = "Gains experience with each collected Void Entity.";
        Description = "An aggressive and predatory denizen of the Void. Yields Void Mana, increases Void Mana profit depending on Pet's level and Void Mana earned per run. Doesn't work offline.";

        Conditions2Unlock.Add(new ConditionUnlockMore("VoidMana.Total", "1e5", "Reach void mana "));

        // Frequency is payouts per second, so 1/10 means one payout every 10 seconds.
        effect = new EffectAddVoidMana(0f, 1f/period, null);
        effect.Count = profit;
        effect_vp = new SimpleEffect();
        effect_vp.target = GameManager.Instance.VoidManaManager.Power;

        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1f, 0f);
        text_position.z = 0f;
        color = new Color(110f / 255f, 50f / 255f, 255f / 255f);
        // Shows a floating number for each payout. Zero payouts, as at level 0, show nothing.
        effect.OnApply += () =>
        {
            if (effect.Count != 0d)
            {
                GameManager.Instance.AnimatedText.TextUp(effect.Count.ToReadableString("F2"), text_position, color, -1.2f);
            }
        };

        exp_pool = new BigNumber(0d);
    }

    public override void ApplyEffects()
    {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;

        // The snapshot ensures only entities collected after activation earn experience.
        prev_collectable = Statistic.ClickableCollect.ValueInt;

        // Both amounts are computed before their effects are applied, so the first payout and
        // multiplier are already correct.
        recalculate_bonus();
        update_effect_vp();

        effect.Apply();

        update_effect();

        effect_vp.Apply();

        Statistic.VoidManaSession.OnChange += update_effect_vp;
        Statistic.ClickableCollect.OnChange += update_exp;

        SubscribeAP();
    }

    public override void update()
    {
        if (BigNumber.Sign(exp_pool)==1)
        {
            // About 10% of the pool plus 1 is granted per second. Example: a pool of 8000 releases
            // roughly 801 experience per second at first, then less as it empties. The sign check
            // stops the drain once the pool reaches zero or below.
            var delta_add = (exp_pool * 0.1d + 1d) * Time.deltaTime;
            AddExpConst(delta_add);
            exp_pool -= delta_add;
        }

        update_effect();
    }

    void update_exp()
    {
        // The ulong difference is cast to long, so a counter that went down becomes negative and
        // is clamped to 0 instead of adding experience.
        var delta = (long)(Statistic.ClickableCollect.ValueInt - prev_collectable);
        if (delta < 0L)
            delta = 0L;

        // Each collected entity adds 800 experience before ExpBonus. Example: 2 entities add 1600.
        exp_pool += ExpBonus.ApplyModOnVar(800f * delta);
        prev_collectable = Statistic.ClickableCollect.ValueInt;
    }

    void update_effect_vp()
    {
        // Example: level 16, no session void mana and ability power 1 give 1 + 16 × 1 × 1 / 160 =
        // 1.1, the applied multiplier (+10%).
        profit_vp = 1d +(Level.ValueInt * (Statistic.VoidManaSession.Value+1d).Pow(0.3f) * (GetAbilityPower().Pow(0.5d)))/160d;
        effect_vp.mult = profit_vp;
        effect_vp.Update();
    }

    public override void UpdateEffect()
    {
        update_effect_vp();
    }

    void recalculate_bonus()
    {
        // Payout is a fraction of the void core's bonus profit. Example: level 22 and power 1 give
        // 0.1 × BonusProfit per payout.
        profit =GameManager.Instance.VoidManaManager.VoidCore.BonusProfit.Value * Level.ValueInt * (GetAbilityPower()) / 220d;
        effect.Count = profit;
    }

    void update_effect()
    {
        recalculate_bonus();

        // Example: boost 2 gives a period of 5 seconds and a frequency of 0.2. The fill amount
        // uses the same period, so the bar stays in step.
        period = 10f / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;

        effect.Frequency = 1f / period;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = effect.timer / period;

        effect.Update();
    }

    public override void DisableAll()
    {
        // Clearing the pool stops further experience release from update.
        exp_pool =0d;
        Statistic.ClickableCollect.OnChange -= update_exp;
        UnsubscribeAP();

        Statistic.VoidManaSession.OnChange -= update_effect_vp;
        effect_vp.Delete();

        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    public override string Tips_text()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(base.Tips_text());

        stringBuilder.Append("Yields ");
        stringBuilder.Append(GetBonusAdditive(profit));
        stringBuilder.Append(" Void Mana every ");
        stringBuilder.Append(GetBonusAdditive(period));
        stringBuilder.AppendLine(" seconds. Amount depends on pet's level and Void Mana earned per Void Entity.");

        stringBuilder.Append("Increase Void Mana profit by ");
        stringBuilder.Append(GetBonusMult(profit_vp));
        stringBuilder.AppendLine(". Amount depends on pet's level and Void Mana earned per run.");

        stringBuilder.AppendLine("Gains experience with each collected Void Entity.");
        stringBuilder.AppendLine("Doesn't work offline.");

        stringBuilder.Append(AdditionalDescription());

        return stringBuilder.ToString();
    }

    public override string Progress_Text()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append("Time left ");
        // Truncated to whole seconds for display.
        stringBuilder.Append((int)(period - effect.timer));
        stringBuilder.AppendLine(" sec");
        stringBuilder.Append("Yield ");
        stringBuilder.Append(profit.ToReadableString("F2"));
        stringBuilder.Append(" void mana");

        return stringBuilder.ToString();
    }
}
