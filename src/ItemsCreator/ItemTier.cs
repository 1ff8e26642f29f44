/*
 * One tier of an item: its description, the resources its upgrade costs, its requirements and
 * effects.
 */
using System.Collections.Generic;

namespace ItemsCreator
{
    public class ItemTier
    {
        public string Description;
        public Dictionary<CraftResource, int> UpgradeCost;
        public List<ItemReqs> Reqs;
        public List<IEffect> Effects;
    }
}
