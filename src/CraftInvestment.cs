/*
 * The resource cost of a craft action (a new item, a dust experiment): CheckCost tells whether it
 * is affordable, Spend pays it. An investment with progress (a new item's) also moves the crafting
 * on by that share of an item, and the resources it spends count as crafting experience.
 */
using System;

[Serializable]
public class CraftInvestment
{
    public int costRed;
    public int costGreen;
    public int costBlue;
    public int costYellow;
    public float progress;

    public bool CheckCost()
    {
        CraftManager craft = GameManager.Instance.Craft;
        return craft.Red.ValueInt >= costRed && craft.Green.ValueInt >= costGreen
            && craft.Blue.ValueInt >= costBlue && craft.Yellow.ValueInt >= costYellow;
    }

    public void Spend()
    {
        CraftManager craft = GameManager.Instance.Craft;
        craft.Red.Change(-costRed);
        craft.Green.Change(-costGreen);
        craft.Blue.Change(-costBlue);
        craft.Yellow.Change(-costYellow);
        if (progress > 0)
            craft.Invest(costRed + costGreen + costBlue + costYellow, progress);
        craft.window.UpdateLabels();
    }
}
