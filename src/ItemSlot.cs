/*
 * A slot of the equipment doll: its key and the item in it.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour
{
    public SlotKey Key;
    public Item Item;

    public void Clear()
    {
        // gap: issue 10
    }

    public void ClearVisual()
    {
        // gap: issue 10
    }

    public void ShowItem(Item item)
    {
        // gap: issue 10
    }
}
