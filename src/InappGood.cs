/*
 * Defines the store's purchasable goods. Each good has a name and a base price, and Apply grants
 * it. Reading the price scales the base price by the shop's cost reduction. Time skips, souls,
 * rubies and timed buffs hand their work to game systems. The VIP classes form a chain in which
 * each tier extends the one below: SimpleEffect objects wrap game stats, Apply attaches them
 * together, Delete detaches them, and each tier's description appends its own bonuses to its
 * parent's text.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Text;
using System.Linq;

public class InappGood
{
    public string Name;
    /// <summary>
    /// Base price before reduction. Subclasses set it, and in this file it is only read through
    /// Cost.
    /// </summary>
    protected int cost;

    public InappGood()
    {

    }

    public int Cost
    {
        get
        {
            // Rounds up after scaling, so a base price of 20 with a factor of 0.75 gives 15, and
            // any fractional result moves up to the next whole number.
            return Mathf.CeilToInt(GameManager.Instance.Shop.CostReduction.ValueFloat * cost);
        }
    }

    /// <summary>
    /// Does nothing by default. Each good overrides it to deliver its reward.
    /// </summary>
    public virtual void Apply()
    {

    }
    /// <summary>
    /// No-op here. Only the VIP tiers override it, to undo what Apply attached.
    /// </summary>
    public virtual void Delete()
    {

    }
}

public class TimeWarp : InappGood
{
    float time;
    public TimeWarp(string name, int cost, float t)
    {
        Name = name;
        this.cost = cost;
        time = t;
    }
    public override void Apply()
    {
        // The float length is truncated to an int, so 90.7 becomes 90, and that same amount goes
        // to both the skip and the trials' offline step.
        GameManager.Instance.SkipTime((int)time, true, false, true);
        GameManager.Instance.Trials.Offline((int)time);
    }
}

public class GetSouls : InappGood
{
    public GetSouls(string name, int cost)
    {
        Name = name;
        this.cost = cost;
    }
    public override void Apply()
    {
        Reborn.Instance.GetSouls();
        Reborn.Instance.OnSoulsChange();
    }
}
public class GetRubbies : InappGood
{
    int profit;
    public GetRubbies(string name, int cost, int count)
    {
        Name = name;
        this.cost = cost;
        profit = count;
    }
    /// <summary>
    /// Changes the amount that later Apply calls grant. Grants that have already happened are not
    /// touched.
    /// </summary>
    public void EditProfit(int count)
    {
        profit = count;
    }
    public override void Apply()
    {
        GameManager.Instance.Rubies.Change(profit);
    }
}

/// <summary>
/// Tier 1 VIP. Tiers 2 to 5 each derive from the tier below, so a higher tier carries every lower
/// bonus, set to its own values.
/// </summary>
public class VipGoodTier1 : InappGood
{
    public int Tier;
    public string EventKey;
    protected SimpleEffect profit;
    protected SimpleEffect starting_mana;
    protected SimpleEffect spellset;

    /// <summary>
    /// Apply sets it and Delete clears it. Delete returns early while it is false, so the tier 1
    /// effects are not detached twice.
    /// </summary>
    protected bool active;

    public VipGoodTier1()
    {
        // Init is virtual, so in a derived tier this call reaches the most derived override. Every
        // constructor in the chain runs Init again and recreates all the effects. Only the values
        // set after the last Init, in the most derived constructor, remain. For tier 3, Init runs
        // three times and only the tier 3 numbers survive.
        Init(1, 20);

        profit.mult = 1.25f;
        starting_mana.add = new BigNumber("1e3");
        spellset.add = 1;
    }

    /// <summary>
    /// Resets the name, tier, event key and price, and creates new effects bound to the game's
    /// stats. Effects from an earlier call are replaced, not reused.
    /// </summary>
    protected virtual void Init(int tier, int cost)
    {
        Name = "VIP " + tier;
        Tier = tier;
        EventKey = "vip_" + tier;
        this.cost = cost;
        profit = new SimpleEffect(GameManager.Instance.Profit);
        starting_mana = new SimpleEffect(GameManager.Instance.StartingMana);
        spellset = new SimpleEffect(GameManager.Instance.SpellBook.SetsPanel.availableSets);
    }

    public virtual void OnBuy()
    {
        // Grants this tier's starting mana right away on purchase, separately from Apply.
        GameManager.Instance.ManaChange(starting_mana.add);
    }

    public virtual void Update()
    {
        if (!active) return;
    }

    public override void Apply()
    {
        active = true;
        profit.Apply();
        starting_mana.Apply();
        spellset.Apply();
    }

    public override void Delete()
    {
        if (!active) return;
        active = false;
        profit.Delete();
        starting_mana.Delete();
        spellset.Delete();
    }

    protected virtual string GetBaseDescription()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<b>");
        sb.Append(Name);
        sb.AppendLine("</b>");
        sb.AppendLine();
        sb.Append("Increase profits by ");
        // A multiplier of 1.25 becomes 25 before formatting, shown as a percent gain.
        sb.Append(((profit.mult - 1) * 100).ToReadableString("F2"));
        sb.Append("%, ");
        sb.Append("starting mana ");
        sb.Append(starting_mana.add.ToReadableString("F2"));
        sb.Append(", ");
        sb.Append("additional spell set ");
        sb.Append(spellset.add.ToReadableString("F0"));

        return sb.ToString();
    }
    public string GetDescription(bool withCost = false)
    {
        // The cost line uses Cost, the reduced price, followed by a TextMesh Pro sprite tag.
        if (withCost)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetBaseDescription());
            sb.AppendLine();
            sb.AppendLine();
            sb.Append("Cost: ");
            sb.Append(Cost);
            sb.Append("<sprite=0>");
            return sb.ToString();
        }
        return GetBaseDescription();
    }
}

public class VipGoodTier2 : VipGoodTier1
{
    /// <summary>
    /// Must be assigned before OnBuy, which calls Delete on it.
    /// </summary>
    public InappGood prev_tier;
    protected SimpleEffect starting_level;
    protected SimpleEffect level_reduction;
    public VipGoodTier2()
    {
        Init(2, 40);

        profit.mult = 1.5f;
        starting_mana.add = new BigNumber("1e9");
        level_reduction.add = 1;
        spellset.add = 1;
        starting_level.add = 4;
    }

    protected override void Init(int tier, int cost)
    {
        base.Init(tier, cost);
        level_reduction = new SimpleEffect(GameManager.Instance.LevelReduction);
        starting_level = new SimpleEffect(GameManager.Instance.CurrentHero.StartingLevel);
    }

    public override void OnBuy()
    {
        // The replaced tier's effects are detached first, then this tier's starting mana is
        // granted.
        prev_tier.Delete();
        base.OnBuy();
    }

    public override void Apply()
    {
        base.Apply();
        level_reduction.Apply();
        starting_level.Apply();
    }
    public override void Delete()
    {
        base.Delete();
        starting_level.Delete();
        level_reduction.Delete();
    }
    protected override string GetBaseDescription()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetBaseDescription());
        sb.Append(", level requirement reduction ");
        sb.Append(level_reduction.add.ToReadableString("F0"));
        sb.Append(", ");
        sb.Append("starting character level ");
        // Shown one higher than the stored value, so tier 2's 4 reads as level 5 and the 9 used by
        // tiers 3 to 5 reads as level 10.
        sb.Append((starting_level.add + 1).ToReadableString("F0"));

        return sb.ToString();
    }
}


public class VipGoodTier3 : VipGoodTier2
{
    protected EffectAutoClick auto_click;
    protected SimpleEffect bats;
    public VipGoodTier3()
    {
        Init(3, 80);

        profit.mult = 2f;
        starting_mana.add = new BigNumber("1e18");
        level_reduction.add = 2;
        spellset.add = 1;
        starting_level.add = 9;
        bats.mult = 1.05f;
    }

    protected override void Init(int tier, int cost)
    {
        base.Init(tier, cost);
        // Its Apply and Update run only while Settings.VIP3Autoclick is on.
        auto_click = new EffectAutoClick(1,1,1,1,false,false,1, null);
        bats = new SimpleEffect(GameManager.Instance.MBSpawner.SpawnRate);
    }

    /// <summary>
    /// Does not call base.Update, so the auto-click ticks whenever the setting is on.
    /// </summary>
    public override void Update()
    {
        if (Settings.VIP3Autoclick)
        {
            auto_click.Update();
        }
    }

    public override void Apply()
    {
        base.Apply();
        // The setting is read at this moment, and changing it later does not call
        // auto_click.Apply.
        if (Settings.VIP3Autoclick)
        {
            auto_click.Apply();
        }
        bats.Apply();
    }

    public override void Delete()
    {
        base.Delete();
        auto_click.Delete();
        bats.Delete();
    }

    protected override string GetBaseDescription()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetBaseDescription());
        sb.Append(", auto click 1 time per sec");
        sb.Append(", increase collectables spawn rate by ");
        sb.Append(((bats.mult - 1) * 100).ToReadableString("F2"));
        sb.Append("%");

        return sb.ToString();
    }
}

public class VipGoodTier4 : VipGoodTier3
{
    protected SimpleEffect dustGeneration;

    public VipGoodTier4()
    {
        Init(4, 120);

        profit.mult = 2.25f;
        starting_mana.add = new BigNumber("1e21");
        level_reduction.add = 3;
        spellset.add = 1;
        starting_level.add = 9;
        bats.mult = 1.1f;
        dustGeneration.mult = 1.1f;
    }

    protected override void Init(int tier, int cost)
    {
        base.Init(tier, cost);
        dustGeneration = new SimpleEffect(GameManager.Instance.Resources.JarsEff);
    }

    public override void Apply()
    {
        base.Apply();
        dustGeneration.Apply();
    }

    public override void Delete()
    {
        base.Delete();
        dustGeneration.Delete();
    }

    protected override string GetBaseDescription()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetBaseDescription());
        sb.Append(", increase resource jars accumulation speed by ");
        sb.Append(((dustGeneration.mult - 1) * 100).ToReadableString("F2"));
        sb.Append("%");

        return sb.ToString();
    }
}

public class VipGoodTier5 : VipGoodTier4
{
    protected SimpleEffect eDustGeneration;
    public VipGoodTier5()
    {
        Init(5, 160);

        profit.mult = 2.5f;
        starting_mana.add = new BigNumber("1e24");
        level_reduction.add = 4;
        spellset.add = 1;
        starting_level.add = 9;
        bats.mult = 1.15f;
        dustGeneration.mult = 1.15f;
        eDustGeneration.mult = 1.1f;
    }

    protected override void Init(int tier, int cost)
    {
        base.Init(tier, cost);
        eDustGeneration = new SimpleEffect(GameManager.Instance.Resources.EnchantingBonus);
    }

    public override void Apply()
    {
        base.Apply();
        eDustGeneration.Apply();
        // Runs after every lower tier's effects and the enchanting effect are applied and active
        // is set, so the buy-pack panel checks with tier 5 in effect.
        GameManager.Instance.BuyPackPanel.CheckBuyAll();
    }

    public override void Delete()
    {
        base.Delete();
        eDustGeneration.Delete();
    }

    protected override string GetBaseDescription()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetBaseDescription());
        sb.Append(", increase enchanting dust passive generation rate by ");
        sb.Append(((eDustGeneration.mult - 1) * 100).ToReadableString("F2"));
        sb.Append("%, auto-mode of Buy All Sources option (right click).");

        return sb.ToString();
    }
}

public class BuffGood : InappGood
{
    /// <summary>
    /// Apply uses only the buff and the duration. eventKey is just stored for callers.
    /// </summary>
    Buff buff;
    public float duration;
    public string eventKey;

    public BuffGood(string name, int cost, Buff b, float t, string eKey)
    {
        Name = name;
        this.cost = cost;
        buff = b;
        duration = t;
        this.eventKey = eKey;
    }

    public override void Apply()
    {
        // Each Apply calls Activate again with the stored duration.
        buff.Activate(duration);
    }
}
