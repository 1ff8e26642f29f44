/*
 * Gives the pet a click-profit multiplier and an autoclicker, both growing with pet level. update
 * sets the autoclick frequency from level every frame before updating the autoclicker.
 * UpdateEffect recomputes the multiplier, and ApplyEffects runs it before applying both effects.
 * OfflineWork turns elapsed ticks into clicks, experience, statistics and mana.
 */
using System.Linq;
using System.Text;

public class Pixie : Pet
{
    EffectAutoClick auto_click;
    SimpleEffect click_effect;
    BigNumber bonus;
    int count_of_clicks = 1;

    public Pixie()
    {
    }

    public override void Init()
    {
        base.Init();
        Name = "Pixie";
        NameKey = PetNames.Pixie;
        LevelReq = 3;
        Feature = "Click profit increase by 25% per level. AutoClick 1 times per sec for each 20 Pet levels. Click profit equals to character click profit, with critical chance of 50% and critical profit 100% of character's critical chance/profit.";
        ExpDescription = "Gains experience through her autoclicks.";
        Description = "A benevolent forest spirit. Increases your click potential and grows stronger over time.";
        Conditions2Unlock.Add(new ConditionUnlockMore("Click.Total", "1000", "Reach manual clicks "));

        // The autoclick is marked as a pet click with a shard drop factor of 1.
        auto_click = new EffectAutoClick(1f, 1f, 0.5f, 1f);
        auto_click.PetClick = true;
        auto_click.ShardDrop = 1f;
        click_effect = new SimpleEffect();
        click_effect.effect = GameContext.GetEffect(EffectNames.Linear.ToString());
        click_effect.target = GameManager.Instance.Orb.click_profit;
        click_effect.add = 0;
        click_effect.mult = 1;
    }

    public override void ApplyEffects()
    {
        UpdateEffect();
        auto_click.Apply();
        click_effect.Apply();
        SubscribeAP();
    }
    public override void update()
    {
        // Integer division, so frequency steps up every 20 levels, e.g. level 45 gives 1 + 2 = 3
        // clicks per second.
        count_of_clicks = 1 + Level.ValueInt / 20;
        if (auto_click.Frequency != count_of_clicks)
        {
            auto_click.Frequency = count_of_clicks;
        }
        auto_click.Update();
    }

    public override void UpdateEffect()
    {
        // E.g. level 8 with ability power 1 gives 1 + 0.25 * 8 = 3.
        bonus = 1 + 0.25f * Level.ValueInt * GetAbilityPower();
        click_effect.mult = bonus;
        click_effect.Update();
    }

    public override void OfflineWork(int ticks)
    {
        // Refreshes count_of_clicks from the current level before it is used below.
        update();
        BigNumber clicks = ticks * count_of_clicks;
        // ticks becomes the click count only when that fits in an int, and it is what the click
        // statistics record.
        if (clicks < int.MaxValue)
        {
            ticks = clicks.ToInt();
        }
        AddExpConst(ExpBonus.ApplyModOnVar(1) * clicks);
        Statistic.AutoClicks.Change(ticks);
        Statistic.Change(Statistic.AutoClicksTotal, ticks);
        // Expected value of one offline click, derived from the orb's click profit, crit chance
        // and crit profit, then multiplied by the click count.
        BigNumber clickProfit = GameManager.Instance.Orb.click_profit.Value * 0.5f * (1 + 0.25f * GameManager.Instance.Orb.crit_chance.Value / 100f * 0.5f * GameManager.Instance.Orb.crit_profit.Value);
        GameManager.Instance.ManaChange(clickProfit * clicks);
    }

    public override void DisableAll()
    {
        UnsubscribeAP();
        click_effect.Delete();
    }

    public override string Tips_text()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.Tips_text());
        sb.Append("Click profit increase by ");
        sb.Append(GetBonusMult(bonus));
        sb.AppendLine(". Multiplied by pet's level.");
        sb.Append("AutoClick ");
        sb.Append(GetBonusAdditive(count_of_clicks));
        sb.AppendLine(" times per sec. Click profit equals character click profit, with critical chance of 50% and critical profit 100% of character's critical chance/profit.");

        sb.Append(AdditionalDescription());
        return sb.ToString();
    }
}
