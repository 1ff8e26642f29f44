/*
 * The enchantment of an item: its target, multiplier and description, and its level.
 */
namespace ItemsCreator
{
    public class ItemEnchantment
    {
        public int Level;

        public ItemEnchantment(string target, float mult, string description)
        {
            // gap: issue 10
        }

        public string Preview(bool active)
        {
            // gap: issue 10
            return string.Empty;
        }
    }
}
