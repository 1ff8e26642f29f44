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
            AttributePanel p = GameManager.Instance.AttributeManager.Panel;
            AttributeBar[] bars = { p.intelligence, p.insight, p.spellcraft, p.wisdom, p.dominance, p.patience, p.mastery, p.empathy };
            return bars[(int)Key].parameter.Level;
        }
    }
}
