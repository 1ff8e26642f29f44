/*
 * The spell choose panel (ScrollPanel.ChoosePanel), opened for one scroll.
 */
public class SpellChoosePanel
{
    public Scroll scroll;

    public void Close()
    {
        // gap: issue 4
    }
}
