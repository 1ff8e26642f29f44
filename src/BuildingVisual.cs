/*
 * The row of one mana source: its label, icon and buy button; Buy buys GameManager.BuyPack
 * levels (or as many as mana allows); PartOfProfit is its share of income.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuildingVisual
{
    public int Tier;
    public Building building;
    public TextMeshProUGUI NameLabel;
    public Image Icon;
    public double PartOfProfit;

    public bool IsAvailable()
    {
        // gap: issue 3
        return false;
    }

    public void Buy()
    {
        // gap: issue 3
    }
}
