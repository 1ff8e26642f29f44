/*
 * A set of items (CraftManager.SetBonuses): its items and its bonus text.
 */
using System.Collections.Generic;

namespace ItemsCreator
{
    public class ItemSet
    {
        public List<Item> Items;

        public string Preview()
        {
            // gap: issue 10
            return string.Empty;
        }
    }
}
