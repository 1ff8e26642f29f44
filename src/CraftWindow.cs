/*
 * The equipment window (CraftManager.window): the doll, the dust experiments, the resource labels,
 * the tier names and the tip.
 */
using UnityEngine;

public class CraftWindow
{
    public string[] TierNames;
    public ItemsDoll doll;
    public DustGambling gambling;

    public void Open()
    {
        // gap: issue 10
    }

    public void Close()
    {
        // gap: issue 10
    }

    public bool CheckAvailable()
    {
        // gap: issue 10
        return false;
    }

    public void UpdateLabels()
    {
        // gap: issue 10
    }

    public void OpenTip(string text, Transform target, Vector2 offset, float width)
    {
        // gap: issue 10
    }

    public void CloseTip()
    {
        // gap: issue 10
    }
}
