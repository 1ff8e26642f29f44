/// <summary>
/// Achievement resource fields Count, Points and Challenge, numbered from 0.
/// </summary>
public enum ResourceAchiev
{
    Count = 0,
    Points = 1,
    Challenge = 2,
}
