/*
 * The attributes (GameManager.AttributeManager): the eight bars and their panel, the points earned
 * over time (need seconds a point, progress towards the next), free and total points, resets.
 */
public class AttributeManager
{
    public AttributePanel Panel;
    public VariableInt Free;
    public VariableInt Total;
    public int MaxValue;
    public int Resets;
    public BigNumber need;
    public double progress;

    public void Earn(int count)
    {
        // gap: issue 7
    }

    public void Offline(int seconds, double progress)
    {
        // gap: issue 7
    }

    public void RecalculateNeed()
    {
        // gap: issue 7
    }

    public void ResetAttributes()
    {
        // gap: issue 7
    }

    public void ResetAttributesExile()
    {
        // gap: issue 7
    }

    public void CheckButon()
    {
        // gap: issue 7
    }
}
