/// <summary>
/// A serializable pair of a level and its float increase, so Unity can store it inside other
/// objects.
/// </summary>
[System.Serializable]
public struct BuildingLeveling
{
    public int level;
    public float increace;
}
