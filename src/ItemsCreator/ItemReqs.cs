/*
 * An attribute level an item tier requires.
 */
namespace ItemsCreator
{
    public class ItemReqs
    {
        public Attributes Key;
        public int Level;

        /// <summary>The level of the attribute Key, from its bar on the attribute panel.</summary>
        public VariableInt Target()
        {
            return GameManager.Instance.AttributeManager.Bars()[(int)Key].parameter.Level;
        }
    }
}
