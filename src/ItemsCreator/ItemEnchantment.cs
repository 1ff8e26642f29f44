/*
 * The enchantment of an item: its target, multiplier and description, and its level. Preview
 * shows the bonus a level gives; the bonus counts only while active (a Legendary item with a
 * level).
 */
using System.Text;

namespace ItemsCreator
{
    public class ItemEnchantment
    {
        public int Level;

        string target;
        float mult;
        string description;

        public ItemEnchantment(string target, float mult, string description)
        {
            this.target = target;
            this.mult = mult;
            this.description = description;
        }

        public string Preview(bool active)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Enchantment level ");
            sb.Append(Level);
            sb.Append(active ? ": " : " (inactive): ");
            sb.Append(description.Replace("#1", ((mult - 1) * 100).ToString("F2") + "%"));
            return sb.ToString();
        }
    }
}
