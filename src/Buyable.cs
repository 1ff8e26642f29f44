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
        // When mana is below Cost, nothing changes and false is returned.
        if (GameManager.Instance.Mana.Value >= Cost)
        {
            GameManager.Instance.ManaChange(-Cost);
            OnBuy();
            return true;
        }
        return false;
    }
}
