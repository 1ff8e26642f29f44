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

    public void Init()
    {
        // gap: issue 3
    }
}
