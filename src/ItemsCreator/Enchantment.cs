/*
 * An enchantment's record in GlobalData.EnchantmentBonuses: its key, target and description.
 */
namespace ItemsCreator
{
    public class Enchantment
    {
        public string Key;
        public string T;
        public string Description;
    }
}
