/// <summary>
/// Item sets numbered from Justice at 1 up to Myst at 11.
/// </summary>
public enum ItemSetKeys
{
    Justice = 1,
    Conjured,
    Nether,
    Empowering,
    Jester,
    Falconer,
    Dead,
    Time,
    Shadow,
    Forest,
    Myst
}
