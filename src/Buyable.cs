/*
 * Something bought with mana (the base of MultyBuyable and so of Building): its cost from the
 * base cost string; Buy spends the cost when mana allows and calls OnBuy.
 */
using System;

[Serializable]
public abstract class Buyable : Purchaseable
{
    public string base_cost_string;
    public VariableComplex base_cost;
    public BigNumber Cost;

    public override bool Buy()
    {
        // gap: issue 3
        return false;
    }
}
