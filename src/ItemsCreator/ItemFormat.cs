/*
 * An item's record in GlobalData.Items: its id, name, slot, tier and icon, the effect of that tier
 * (a Linear effect on the GameContext key V), the attribute level it requires, its set and its
 * enchantment.
 */
namespace ItemsCreator
{
    public class ItemFormat
    {
        public string ID;
        public string Name;
        public string Slot;
        public string Tier;
        public string Sprite;
        public string Description;
        public string V;
        public string Addendum;
        public string Multiplier;
        public string Req;
        public string ReqLevel;
        public string Set;
        public string Enchant;
        public string EBase;
    }
}
