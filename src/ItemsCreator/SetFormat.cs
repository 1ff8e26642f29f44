/*
 * An item set's record in GlobalData.ItemSets: its key, name, the count of its items that must be
 * worn, and the bonus they give (a Linear multiplier on the GameContext key V).
 */
namespace ItemsCreator
{
    public class SetFormat
    {
        public string Key;
        public string Name;
        public string Count;
        public string Description;
        public string V;
        public string Multiplier;
    }
}
