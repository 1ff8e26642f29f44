/*
 * Purchase types. MultyBuyable prices each level with geometric growth and can price a batch of
 * levels that reaches the next multiple of n. PurchaseableInt deducts an integer cost from a
 * currency when it is affordable. CalculateCost must run before a purchase so that levels_n
 * matches Cost.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using System;

[Serializable]
public class MultyBuyable : Buyable
{
    [Header("   MultyBuyable")]
    public VariableInt Level;

    public int levels_n = 0;

    public BigNumber cost_current { get; private set; } = 0;

    public float base_cost_growth = 1.1f; // Price multiplier

    public MultyBuyable():base(){}

    public void CalculateCost(int n = 1)
    {
        if (Level == null)
            Level = new VariableInt(0);
        if (base_cost == null)
            base_cost = new VariableComplex(base_cost_string);

        // Price of the next single level: base cost times growth raised to the current level.
        cost_current = new BigNumber(base_cost_growth).Pow(Level.ValueInt) * base_cost.Value;
        if (n == 1)
        {
            levels_n = 1;
            Cost = cost_current;
        }
        else
        {
            // Example: at Level 7 with n 10, levels_n is 3 and Cost is the current price times (1
            // - 1.1^3) / (1 - 1.1), which is 3.31; at a multiple of n, a full n levels are priced.
            levels_n = (n - Level.ValueInt % n);
            Cost = cost_current * (1 - new BigNumber(base_cost_growth).Pow(levels_n)) / (1 - base_cost_growth);
        }
    }

    protected override void OnBuy()
    {
        // Adds the levels_n set by the last CalculateCost call.
        Level.SetValue(Level.ValueInt + levels_n);
    }
}

public abstract class Purchaseable
{
    protected Purchaseable()
    {
    }

    public abstract bool Buy();
    protected abstract void OnBuy();
}

public class PurchaseableInt : Purchaseable
{
    public int Cost;
    public VariableInt Currency;

    public PurchaseableInt() : base()
    {
    }

    public override bool Buy()
    {
        // When currency is below Cost, nothing changes and false is returned.
        if (Currency.Value >= Cost)
        {
        Currency.Change(-Cost);
        OnBuy();
            return true;
        }
        return false;
    }

    protected override void OnBuy()
    {
    }
}
