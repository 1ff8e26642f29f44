/// <summary>
/// Item counters where only the first two are numbered, so Jars through Gathered continue at 2 to
/// 5.
/// </summary>
public enum ItemKeys
{
    UnlockedTotal = 0,
    GatherTotal = 1,
    Jars,
    CraftingSkill,
    Bank,
    Gathered
}
