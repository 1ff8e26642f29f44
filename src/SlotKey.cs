/// <summary>
/// Equipment slots in blocks: Head to Hands at 1–8, Weapon and Offhand at 10–11, Neck, Ring and
/// Back at 20–22, and Misc at 30.
/// </summary>
public enum SlotKey
{
    Head = 1,
    Chest,
    Waist,
    Boots,
    Cloak,
    Shoulder,
    Wrist,
    Hands,

    Weapon = 10,
    Offhand,

    Neck = 20,
    Ring,
    Back,

    Misc = 30

}
