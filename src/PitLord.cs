/*
 * Gives this pet three effects. The first is a profit multiplier from the pet's total experience
 * and level. The second is an evocation efficiency multiplier from level. The third is a mana
 * payout each time a charge timer passes period. ApplyEffects sets the multipliers, applies both
 * effects and sets applied, which update requires before doing anything. Each frame, update
 * advances the timer scaled by the pet's charge boost and pays out once a period completes. It
 * then recomputes the profit multiplier. The evocation multiplier changes only through
 * UpdateEffect. OfflineWork pays whole periods of the current payout at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class PitLord : Pet
{
    private SimpleEffect effect;
    private SimpleEffect pet_effect;
    private BigNumber profit = 0;
    /// <summary>
    /// Seconds of boosted time per payout; the shown wait is period divided by ChargeAbilityBoost.
    /// </summary>
    private float period = 30f; //Period of yield
    private float time_update;
    private bool applied;
    private Vector3 text_position;

    private BigNumber bonus;
    private BigNumber bonus_sec;

    public PitLord() { }

    public override void Init()
    {
        base.Init();
        Name = "Pit Lord";
        NameKey = PetNames.PitLord;
        LevelReq = 86;
        Feature = "Increases profits based on pet's experience. Yields mana per 30 seconds depending on your mana per second.";
        ExpDescription = "Doesn't receive experience passively. Depends on Demonologist spells to learn.";
        Description = "Mighty Lords of the Pit answer the call of only the strongest Demonologists. They are far more sadistic, powerful and bulky than common demons, and grow in power even faster. Just as lesser demons, they vastly increase Mana profits based on their level and experience, yield Mana periodically and gain experience only through Demonologist spells.";
        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Daemon).Pet;
        reqPetLevel = 100;
        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.wisdom.parameter.Level, "25", "Wisdom "));
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.spellcraft.parameter.Level, "25", "Spellcraft "));
        Conditions2Unlock.Add(new ConditionUnlockMore("Hero.MaxLevelAllTime", "100", "Reach max character level at all time "));

        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.add = 0;
        effect.mult = 1;

        pet_effect = new SimpleEffect();
        pet_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        pet_effect.target = GameManager.Instance.Scrolls.EvocationEfficiency;
        pet_effect.add = 0;
        pet_effect.mult = 1;

        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1, 0);
        text_position.z = 0;
    }

    public override void ApplyEffects()
    {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;
        time_update = 0;
        // The profit multiplier is set before Apply so the effect starts at its current value.
        recalculate_bonus();
        update_effect();
        effect.Apply();
        pet_effect.Apply();
        applied = true;
        SubscribeAP();
    }

    public override void update()
    {
        if (!applied)
        {
            return;
        }

        time_update += Time.deltaTime * GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = time_update / period;
        // The overshoot is kept by subtracting period, so fractions carry into the next cycle; at
        // most one payout happens per frame.
        if (time_update > period)
        {
            profit = get_profit();
            time_update -= period;
            GameManager.Instance.ManaChange(profit);
            GameManager.Instance.AnimatedText.TextUp(profit.ToReadableString("F0"), text_position, Color.white, -1.2f, 1f);
        }

        update_effect();
    }

    private BigNumber get_profit()
    {
        // With ability power 1 the log term is 0, giving PPS^1.01 * 30; power 10 multiplies that
        // by 3.5.
        return GameManager.Instance.PPS.Value.Pow(1.01) * period * (1 + 2.5 * GetAbilityPower().Log10());
    }

    private void recalculate_bonus()
    {
        // E.g. total experience 999 (log10 of 1000 is 3, squared 9), level 4 (4^2.5 = 32) and
        // power 1 give 1 + 50000 * 9 * 32 = 14,400,001.
        bonus = 1 + 50000 * new BigNumber(((double)1 + TotalExp.Value).Log10()).Pow(2) * Level.Value.Pow(2.5f) * GetAbilityPower();
        effect.mult = bonus;
    }

    private void update_ability_effect()
    {
        // E.g. level 40 with power 1 gives 1 + 0.025 * 40 * 1 = 2.
        bonus_sec = (1 + 0.025f * Level.ValueInt * (1 + GetAbilityPower().Log10()));
        pet_effect.mult = bonus_sec;
        pet_effect.Update();
    }

    public override void UpdateEffect()
    {
        update_ability_effect();
    }

    private void update_effect()
    {
        recalculate_bonus();
        effect.Update();
    }

    public override void DisableAll()
    {
        effect.Delete();
        pet_effect.Delete();
        applied = false;
        UnsubscribeAP();
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    public override void OfflineWork(int sec)
    {
        // Only whole periods count and the charge boost is not applied, e.g. 95 s gives 3 payouts.
        int payouts = (int)(sec / period);
        profit = get_profit() * payouts;
        GameManager.Instance.ManaChange(profit);
    }

    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Increase profits by ");
        sb.Append(GetBonusMult(bonus));
        sb.AppendLine(". Increases with experience and is multiplied by pet's level.");
        sb.Append("Yields mana per ");
        sb.Append(GetBonusAdditive(period / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat));
        sb.AppendLine(" seconds depending on your mana per second.");
        sb.Append("Evocation efficiency increased by ");
        sb.Append(GetBonusMult(bonus_sec));
        sb.AppendLine(". Increases with pet's level.");
        sb.AppendLine("Doesn't receive experience passively");

        sb.Append(AdditionalDescription());
        return sb.ToString();
    }

    public override string Progress_Text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("Time left ");
        sb.Append((int)(period - time_update) / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat);
        sb.AppendLine(" sec");
        sb.Append("Yield ");
        sb.Append(get_profit().ToReadableString("F2"));
        sb.Append(" mana");
        return sb.ToString();
    }
}
