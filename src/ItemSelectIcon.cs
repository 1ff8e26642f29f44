/*
 * A cell of the item grid: shows one item. A click puts it on; the pointer over it shows its tip.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemSelectIcon : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Image icon;
    public TextMeshProUGUI label;

    private Item item;

    public void Init(Item item)
    {
        this.item = item;
        icon.sprite = item.Icon;
        label.text = item.Name;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        item.EquipItem();
        GameManager.Instance.Craft.OnChange();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GameManager.Instance.Craft.window.OpenTip(item, transform);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GameManager.Instance.Craft.window.CloseTip();
    }
}
