/*
 * The stats window (GameManager.StatsWindow): the played time of each class and its share.
 */
public class StatsWindow
{
    public void Open()
    {
        // gap: issue 9
    }
}
