/*
 * Stronger form of the void companion. It has a 5-second base period, a larger payout share and
 * steeper void profit scaling. Unlike the collection-based version, it earns experience from its
 * own payouts: ApplyEffects hooks update_exp onto the payout effect's OnApply, and each payout
 * adds to a pool that update drains into experience. The same Init, apply, per-frame rescale and
 * teardown sequence applies, and there is no OfflineWork override.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Voidterror : Pet
{
    float period = 5f;

    EffectAddVoidMana effect;

    SimpleEffect effect_vp;

    BigNumber profit = 0d;

    BigNumber profit_vp = 0d;

    Vector3 text_position;

    Color color;

    BigNumber exp_pool;

    public override void Init()
    {
        base.Init();
        Name = "Voidterror";
        NameKey = PetNames.Voidterror;
        LevelReq = 92;
        Feature = "Periodically yields void mana based on Pet level and Void Mana earned from a single Void Entity.";
        ExpDescription = "Gains experience each time it grants Void Mana with its main ability, xp amount depends on amount of Void Mana granted.";
        Description = "A Voidterror is a more abberant and evolved form of Voidfiend. These boast immense size, thick bone-shells and overwhelming strength, hunting much more efficiently and largely uncontested. Doesn't work offline.";
        grow_base = SpecConsts.pet_grow_base_tier2;
        Tier = 2;

        // Requires the Voidfiend at level 100, found by NameKey. It also needs 60 Insight, 200
        // collected entities and 1e6 total void mana.
        reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Voidfiend).Pet;
        reqPetLevel = 100;

        Conditions2Reqs = new List<ConditionUnlock>();
        Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.insight.parameter.Level, "60", "Insight "));
        Conditions2Unlock.Add(new ConditionUnlockMore("VoidMana.Collect", "200", "Collect Void Entities "));
        Conditions2Unlock.Add(new ConditionUnlockMore("VoidMana.Total", "1e6", "Reach void mana "));

        // Frequency 1/5 gives one payout every 5 seconds before the boost.
        effect = new EffectAddVoidMana(0f, 1f / period, null);
        effect.Count = profit;
        effect_vp = new SimpleEffect();
        effect_vp.target = GameManager.Instance.VoidManaManager.Power;

        text_position = GameManager.Instance.CurrentPet.transform.position - new Vector3(-1.2f, 1f, 0f);
        text_position.z = 0f;
        color = new Color(110f / 255f, 50f / 255f, 255f / 255f);
        // Shows a floating number for each non-zero payout. update_exp is added to the same event
        // later, in ApplyEffects.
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

        recalculate_bonus();
        update_effect_vp();

        effect.Apply();

        update_effect();

        effect_vp.Apply();

        Statistic.VoidManaSession.OnChange += update_effect_vp;
        // This subscription is added on every apply and removed in DisableAll, so paired calls
        // never stack duplicate experience grants.
        effect.OnApply += update_exp;

        SubscribeAP();
    }

    public override void update()
    {
        if (BigNumber.Sign(exp_pool) == 1)
        {
            // About 10% of the pool plus 1 is released per second until the pool is no longer
            // positive.
            var delta_add = (exp_pool * 0.1d + 1d) * Time.deltaTime;
            AddExpConst(delta_add);
            exp_pool -= delta_add;
        }

        update_effect();
    }

    void update_exp()
    {
        // Experience grows with the order of magnitude of the payout. Example: a payout of 1e6
        // adds 300 × 6 = 1800 before ExpBonus.
        if (profit > 1)
            exp_pool += ExpBonus.ApplyModOnVar(300f*profit.Log10());
    }

    void update_effect_vp()
    {
        // Example: level 15, no session void mana and ability power 1 give 1 + 15 / 150 = 1.1, the
        // applied multiplier (+10%).
        profit_vp = 1d+(Level.ValueInt * (Statistic.VoidManaSession.Value+1d).Pow(0.31f) * (GetAbilityPower().Pow(0.75d))) / 150d;
        effect_vp.mult = profit_vp;
        effect_vp.Update();
    }

    public override void UpdateEffect()
    {
        update_effect_vp();
    }

    void recalculate_bonus()
    {
        // Divides by 40, so the share of the void core's bonus profit is larger. Example: level 4
        // and power 1 give 0.1 × BonusProfit.
        profit = GameManager.Instance.VoidManaManager.VoidCore.BonusProfit.Value * Level.ValueInt*(GetAbilityPower())/ 40d;
        effect.Count = profit;
    }

    void update_effect()
    {
        recalculate_bonus();

        // Example: boost 2 halves the period to 2.5 seconds, and the fill bar uses the same value.
        period = 5f / GameManager.Instance.CurrentPet.ChargeAbilityBoost.ValueFloat;

        effect.Frequency = 1f / period;
        GameManager.Instance.CurrentPet.AbilityFiller.fillAmount = effect.timer / period;

        effect.Update();
    }

    public override void DisableAll()
    {
        // Clearing the pool and detaching update_exp stops all further experience from this pet.
        exp_pool = 0d;
        effect.OnApply -= update_exp;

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

        stringBuilder.AppendLine("Gains experience each time it grants Void Mana with its main ability, xp amount depends on amount of Void Mana granted.");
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
