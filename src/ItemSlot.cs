/*
 * A slot of the equipment doll: its key and the item in it. A click takes the item off; the
 * pointer over a worn item shows its tip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public SlotKey Key;
    public Item Item;
    public Image icon;
    public TextMeshProUGUI label;

    /// <summary>Takes the item off: its effects end, and a weapon is removed and cleared.</summary>
    public void Clear()
    {
        if (Item == null)
            return;
        Item.SetActive(false);
        Item = null;
        ClearVisual();
    }

    public void ClearVisual()
    {
        icon.gameObject.SetActive(false);
        label.text = string.Empty;
    }

    public void ShowItem(Item item)
    {
        if (item == null)
        {
            ClearVisual();
            return;
        }
        icon.sprite = item.Icon;
        icon.gameObject.SetActive(true);
        label.text = item.Name;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Item == null)
            return;
        Clear();
        GameManager.Instance.Craft.OnChange();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Item != null)
            GameManager.Instance.Craft.window.OpenTip(Item, transform);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameManager.Instance.Craft.window.CloseTip();
    }
}
