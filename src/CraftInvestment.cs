/*
 * The resource cost of a craft action (a new item, a dust experiment): CheckCost tells whether it
 * is affordable, Spend pays it.
 */
using System;

[Serializable]
public class CraftInvestment
{
    public int costRed;
    public int costGreen;
    public int costBlue;
    public int costYellow;

    public bool CheckCost()
    {
        // gap: issue 10
        return false;
    }

    public void Spend()
    {
        // gap: issue 10
    }
}
