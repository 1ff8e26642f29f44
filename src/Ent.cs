/*
 * Implements a tier 2 pet that boosts click profit and summoning efficiency. It also runs an
 * autoclick effect that gains one click per 20 pet levels and whose profit doubles for each active
 * summoning spell. UpdateEffect sets the two multipliers, while update recomputes the click count
 * and profit modifier every frame before updating the autoclick. OfflineWork credits clicks,
 * experience and expected mana for the elapsed ticks directly, without running the effect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class Ent : Pet 
{
    private EffectAutoClick auto_click;
    private SimpleEffect click_effect;
    private SimpleEffect auto_sum_effect;

    //auto_click's change Pet level
    // 0-19 lvl -> 1 (base)
    // 20-39 lvl -> 2
    // 40-59 lvl -> 3
    // ..
    private int count_of_clicks = 1;
    
    //bonus profit at each AutoClick. Each summoning spell x2
    private float bonus_profit = 1;

    private BigNumber bonus;
    private BigNumber bonus_sec;

    public override void Init()
    {
        base.Init();
        this.Name = "Ent";
        this.NameKey = PetNames.Ent;
        this.LevelReq = 80;
        this.Feature = "Increase click and summon spells efficiency. AutoClick 1 times per sec for each 20 Pet levels" +
            " with character click stats.";
        this.ExpDescription = "Gains experience through his autoclicks.";
        this.Description = "A towering forest dweller, created by druids to protect the Wild. Fights ferociously" +
            ", granting more autoclicks as his levels grows, gains experience from his autoclicks.";
        this.grow_base = SpecConsts.pet_grow_base_tier2;
        this.Tier = 2;
        this.reqPet = GameManager.Instance.CurrentPet.PetPanel.Pets.Find(x => x.Pet.NameKey == PetNames.Pixie).Pet;
        this.reqPetLevel = 100;
        this.Conditions2Reqs = new List<ConditionUnlock>();
        this.Conditions2Reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Panel.dominance.parameter.Level, "30", "Dominance ", true));
        this.Conditions2Unlock.Add(new ConditionUnlockMore("Click.AutoTotal", "1e5", "Reach autoclicks ", true, default(BigNumber), false));
        this.auto_click = new EffectAutoClick(1f, 5f, 1f, 1f, false, false, 1f, null);
        this.auto_click.PetClick = true;
        this.auto_click.ShardDrop = 1f;
        
        // Both Linear effects start at add 0 and mult 1, and UpdateEffect gives them their real
        // multipliers.
        this.click_effect = new SimpleEffect();
        this.click_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        this.click_effect.target = GameManager.Instance.Orb.click_profit;
        this.click_effect.add = 0;
        this.click_effect.mult = 1;

        this.auto_sum_effect = new SimpleEffect();
        this.auto_sum_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        this.auto_sum_effect.target = GameManager.Instance.Scrolls.SummoningEfficiency;
        this.auto_sum_effect.add = 0;
        this.auto_sum_effect.mult = 1;
    }

    public override void ApplyEffects()
    {
        // UpdateEffect runs first so that each effect is applied with its current multiplier.
        UpdateEffect();
        this.auto_click.Apply();
        this.click_effect.Apply();
        this.auto_sum_effect.Apply();

        SubscribeAP();
    }

    public override void update()
    {
        // Uses integer division: level 45 gives 1 + 2 = 3 clicks.
        this.count_of_clicks = 1 + Level.ValueInt / 20;
        if (this.auto_click.Frequency != this.count_of_clicks)
        {
            this.auto_click.Frequency = this.count_of_clicks;
        }
        bonus_profit = 1f;
        // Counts the active summoning spells; the modifier is 2 to that count, so 3 spells give 8.
        int summons = GameManager.Instance.Scrolls.Scrolls.FindAll(x => x.spell != null && x.spell.active && x.spell.Type == SpellTypeGroup.Summoning).Count;
        if (summons != 0)
        {
            bonus_profit *= Mathf.Pow(2, summons);
        }

        // Values are written only when they change, and the autoclick is then updated every frame.
        if (this.auto_click.profit_mod != this.bonus_profit)
        {
            this.auto_click.profit_mod = bonus_profit;
        }

        this.auto_click.Update();
    }

    public override void UpdateEffect()
    {
        this.update_click_effect();
        this.update_sum_dur_effect();
    }

    private void update_click_effect()
    {
        // Power 1 at level 24 gives 1 + 300 * 2 = 601.
        this.bonus = 1 + (12.5f * Level.ValueInt) * GetAbilityPower().Pow(0.85f) * new BigNumber(2).Pow(Level.ValueInt / 24f);
        this.click_effect.mult = this.bonus;
        this.click_effect.Update();
    }

    private void update_sum_dur_effect()
    {
        // The nested 0.35 powers keep growth slow, and level 0 still gives 1 + 1 = 2.
        this.bonus_sec = 1 + (1 + 0.046f * Level.Value * GetAbilityPower().Pow(0.35f)).Pow(0.35f);
        this.auto_sum_effect.mult = this.bonus_sec;
        this.auto_sum_effect.Update();
    }

    
    public override void OfflineWork(int ticks)
    {
        // update refreshes count_of_clicks before ticks are scaled by it, so 100 ticks at level 45
        // become 300 clicks.
        update();
        ticks *= count_of_clicks;
        AddExpConst(ExpBonus.ApplyModOnVar(1) * ticks);
        Statistic.AutoClicks.Change(ticks);
        Statistic.Change(Statistic.AutoClicksTotal, ticks);
        // Expected profit per click adds crit chance (as a percent) times crit profit to 1, so a
        // 20% chance with crit profit 5 gives a factor of 2.
        BigNumber profit = (GameManager.Instance.Orb.click_profit.Value) * (1 + GameManager.Instance.Orb.crit_chance.Value / 100 * GameManager.Instance.Orb.crit_profit.Value);
        GameManager.Instance.ManaChange(profit * ticks);
    }

    public override void DisableAll()
    {
        // Removes the click profit and summoning effects along with the ability power
        // subscription.
        UnsubscribeAP();
        this.click_effect.Delete();
        this.auto_sum_effect.Delete();
    }

    public override string Tips_text()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(base.Tips_text());
        builder.Append("Click profit increased by ");
        builder.Append(GetBonusMult(this.bonus));
        builder.AppendLine(".");
        builder.Append("Summon efficiency increased by ");
        builder.Append(GetBonusMult(this.bonus_sec));
        builder.AppendLine("%.");
        builder.Append("AutoClick ");
        builder.Append(GetBonusAdditive(this.count_of_clicks));
        builder.Append(" times per sec with X");
        builder.Append(GetBonusAdditive(this.bonus_profit));
        builder.AppendLine(" character click profit and character critical stats.");
        builder.Append(AdditionalDescription());

        return builder.ToString();
    }
}
