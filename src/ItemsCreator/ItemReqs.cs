/*
 * An attribute level an item tier requires.
 */
namespace ItemsCreator
{
    public class ItemReqs
    {
        // gap: issue 10
    }
}
