/*
 * The row of one mana source: its label, icon and buy button; Buy buys GameManager.BuyPack
 * levels (or as many as mana allows); PartOfProfit is its share of income.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingVisual : MonoBehaviour
{
    public int Tier;
    public Building building;
    public TextMeshProUGUI NameLabel;
    public TextMeshProUGUI LevelLabel;
    public TextMeshProUGUI CostLabel;
    public Image Icon;
    public double PartOfProfit;

    /// <summary>Shown once it has a level or all-time mana has reached its base cost.</summary>
    public bool IsAvailable()
    {
        return building.Level.ValueInt > 0 || Statistic.ManaAllTime.Value >= building.base_cost.Value;
    }

    public void Buy()
    {
        int n = GameManager.Instance.BuyPack;
        int bought = 0;
        if (n == (int)BuyCount.Max)
        {
            // One level at a time while mana lasts.
            building.CalculateCost(1);
            while (building.Buy())
            {
                bought++;
                building.CalculateCost(1);
            }
        }
        else
        {
            building.CalculateCost(n);
            // A bought level recomputes the single price, so the batch size is kept first.
            int levels = building.levels_n;
            if (building.Buy())
                bought = levels;
        }
        if (bought > 0)
            Statistic.TotalBuildings.Change(bought);
    }

    void Update()
    {
        // Create never writes the label, and the price follows the chosen buy amount.
        NameLabel.text = building.Name;
        LevelLabel.text = building.Level.ValueInt.ToString();
        building.CalculateCost(GameManager.Instance.BuyPack == (int)BuyCount.Max ? 1 : GameManager.Instance.BuyPack);
        CostLabel.text = building.Cost.ToReadableString("F0");
    }
}
