/// <summary>
/// Static pet growth bases: low, standard and second-tier values.
/// </summary>
public static class SpecConsts
{
    public static float pet_grow_base_low = 1.14f;
    public static float pet_grow_base = 1.16f;
    public static float pet_grow_base_tier2 = 1.20f;

}
