/*
 * The equipment doll: its slots, each open from its paragon level.
 */
using System.Collections.Generic;

public class ItemsDoll
{
    public List<ItemSlot> Slots;

    public bool SlotIsAvailable(SlotKey key)
    {
        // gap: issue 10
        return false;
    }
}
