/*
 * A cell of the item grid: shows one item.
 */
using UnityEngine;

public class ItemSelectIcon : MonoBehaviour
{
    public void Init(Item item)
    {
        // gap: issue 10
    }
}
