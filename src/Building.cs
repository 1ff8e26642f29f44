/*
 * A mana source of one tier (the data of a BuildingVisual): its name, cost growth, profit per
 * level and the extra levels that count for profit only. Init creates its Variables and registers
 * them as "Building.<tier>.<ResourceBuild>".
 */
using System;

[Serializable]
public class Building : MultyBuyable
{
    public int Tier;
    public string Name;
    public string Description;
    public string BasePps;

    public VariableInt TemporalyLevel;
    public VariableComplex cost_growth;
    public BigNumber CostBase;
    /// <summary>Mana per second of one level, before GameManager.Profit.</summary>
    public VariableComplex Profit;

    public void Init()
    {
        Level = new VariableInt(0);
        TemporalyLevel = new VariableInt(0);
        base_cost = new VariableComplex(base_cost_string);
        CostBase = base_cost.Value;
        cost_growth = new VariableComplex(base_cost_growth);
        Profit = new VariableComplex(BasePps);

        string key = ResourceType.Building + "." + Tier + ".";
        GameContext.ContextAddResource(key + ResourceBuild.Level, Level);
        GameContext.ContextAddResource(key + ResourceBuild.Profit, Profit);
        GameContext.ContextAddResource(key + ResourceBuild.Cost, base_cost);
        GameContext.ContextAddResource(key + ResourceBuild.CostGrowth, cost_growth);

        // Companions and spells raise Level directly, so the price and the income follow it here.
        Level.OnChange += () =>
        {
            CalculateCost();
            GameManager.Instance.AddProfit(0);
        };
        TemporalyLevel.OnChange += () => GameManager.Instance.AddProfit(0);
        Profit.OnChange += () => GameManager.Instance.AddProfit(0);

        CalculateCost();
    }
}
