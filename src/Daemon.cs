/*
 * Multiplies the game's profit through a linear effect whose multiplier grows with the log of
 * total experience, and pays out mana once per period based on mana per second. ApplyEffects sets
 * the applied flag, which update needs before it does anything, and DisableAll clears it and
 * removes the effect. Offline time pays the whole periods that fit into it.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public class Daemon : Pet {

    private SimpleEffect effect;
    private float time_update;
    private bool applied;
    private Vector3 text_position;
    private BigNumber bonus;
    private BigNumber profit = new BigNumber(0);

    public Daemon() {
    }
    
    /// <summary>
    /// The payout period in seconds of charge; update fills it at a rate scaled by the charge
    /// boost.
    /// </summary>
    private float period = 10f;

    public override void Init() {
        base.Init();

        Name = "Daemon";
        NameKey = PetNames.Daemon;
        LevelReq = 15;
        Feature = "Increase profits based on pet's experience. Yields mana per 10 seconds depending on your mana per second.";
        ExpDescription = "Doesn't receive experience passively. Depends on Demonologist spells to learn.";
        Description = "A wicked fiend, summoned directly from Hell. Yields mana periodically and increases profits depending on his experience.";

        Conditions2Unlock.Add(new ConditionUnlockMore("Building.6.Level", "25", "Reach amount of Circle of Power ", true));
        
        effect = new SimpleEffect();
        effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        effect.target = GameManager.Instance.Profit;
        effect.add = 0;
        effect.mult = 1;
        

        // Subtracting (-1.2, 1, 0) puts the payout text 1.2 units right of the pet and 1 unit
        // below it.
        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1f, 0f);
        text_position.z = 0f;
    }

    public override void ApplyEffects() {
        GameManager.Instance.CurrentPet.Ability.SetActive(true);
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;
        time_update = 0;
        recalculate_bonus();
        update_effect();
        effect.Apply();
        applied = true;
    }

    public override void update() {
        if (!applied) {
            return;
        }
        time_update += Time.deltaTime * GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = time_update / period;
        // Only one payout happens per frame; the excess over the period carries into the next
        // cycle.
        if (time_update > period) {
            profit = get_profit();

            time_update -= period;
            GameManager.Instance.ManaChange(profit);

            GameManager.Instance.AnimatedText.TextUp(profit.ToReadableString("F0"), text_position, Color.white, -1.2f, 1f);
        }
        update_effect();
    }

    private BigNumber get_profit() {
        // For example, 100 mana per second gives 300^0.98, which is then scaled by the 10-second
        // period and by ability power.
        return (GameManager.Instance.PPS.Value * 3.0).Pow(0.98) * period * GetAbilityPower();
    }

    private void recalculate_bonus() {
        // For example, a total experience of 99 gives log10(100) = 2, and 2^1.15 is about 2.22.
        // With level 1 and power 1, the bonus is about 1 + 0.555 = 1.555.
        bonus = 1.0 + 0.25 * Math.Pow((1.0 + TotalExp.Value).Log10(), 1.149999976158142) * Level.Value * GetAbilityPower();
        effect.mult = bonus;
    }

    private void update_effect() {
        recalculate_bonus();
        effect.Update();
    }

    public override void DisableAll() {
        effect.Delete();
        applied = false;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = 0f;
        GameManager.Instance.CurrentPet.Ability.SetActive(false);
    }

    public override void OfflineWork(int sec) {
        // Whole periods only: 35 seconds gives 3 payouts, each at the current rate, with no charge
        // boost.
        int payouts = (int)(sec / period);
        profit = get_profit() * payouts;
        GameManager.Instance.ManaChange(profit);
    }

    public override string Tips_text() {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Profits increase by "+ GetBonusMult(bonus)+". Increase with experience and is multiplied by pet's level.");
        sb.AppendLine();
        sb.Append("Yields mana per "+ GetBonusAdditive((BigNumber)((double)(period / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat)))+" seconds depending on your mana per second.");
        sb.AppendLine();
        sb.Append("Doesn't receive experience passively");
        sb.AppendLine();
        sb.Append(AdditionalDescription());
        return sb.ToString();
    }

    public override string Progress_Text() {
        StringBuilder sb = new StringBuilder();
        // The remaining time is truncated to an integer before the boost divides it. For example,
        // 6.3 left gives 6, which shows as 3 with a boost of 2.
        sb.Append("Time left " + ((int)(period - time_update)/GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat) + " sec");
        sb.AppendLine();
        sb.Append("Yield " + get_profit().ToReadableString("F2") + " mana");

        return sb.ToString();
    }
}
