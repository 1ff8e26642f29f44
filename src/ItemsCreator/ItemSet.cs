/*
 * A set of items (CraftManager.SetBonuses): its items and its bonus text. The bonus applies while
 * Count of its items are worn; Update checks that after the equipment changes.
 */
using System.Collections.Generic;
using System.Text;

namespace ItemsCreator
{
    public class ItemSet
    {
        public List<Item> Items;
        public string Name;
        public int Count;
        public string Description;
        public SimpleEffect Bonus;

        public string Preview()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<b>");
            sb.Append(Name);
            sb.Append("</b> (");
            sb.Append(Worn());
            sb.Append("/");
            sb.Append(Count);
            sb.AppendLine(")");
            sb.AppendLine(Description);
            return sb.ToString();
        }

        public void Update()
        {
            if (Worn() >= Count)
                Bonus.Apply();
            else
                Bonus.Delete();
        }

        int Worn()
        {
            return Items.FindAll(x => x.active).Count;
        }
    }
}
