/*
 * The equipment doll: its slots, each open from its paragon level.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the equipment slots and tells whether a slot key is open, with each listed pair of slot
/// kinds reading its own paragon flag and the weapon slot reading another.
/// </summary>
public class ItemsDoll : MonoBehaviour
{
    public List<ItemSlot> Slots;

    public bool SlotIsAvailable(SlotKey key)
    {
        Paragons paragon = GameManager.Instance.Paragon;
        switch (key)
        {
            case SlotKey.Shoulder:
            case SlotKey.Waist:
                return paragon.Items2IsAvailable;
            case SlotKey.Neck:
            case SlotKey.Ring:
                return paragon.Items3IsAvailable;
            case SlotKey.Back:
            case SlotKey.Wrist:
                return paragon.Items4IsAvailable;
            case SlotKey.Weapon:
                return paragon.Items5IsAvailable;
            // Every slot key not listed above opens with the ItemsIsAvailable flag.
            default:
                return paragon.ItemsIsAvailable;
        }
    }
}
