/*
 * Hover tooltip for one VIP tier. Pointer enter fills the shared text with the description for
 * Tier and moves the text's parent to this object plus offset. Pointer exit empties the text and
 * hides the parent.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class ShopTipVIP : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler{
    public int Tier;

    public TextMeshProUGUI Tips;

    public Vector3 offset;

    public virtual void Open()
    {
        Tips.text = GameManager.Instance.Shop.Visual.GetVipDescription(Tier);
        Transform t = Tips.transform.parent;

        t.position = transform.position + offset;
        t.gameObject.SetActive(true);
    }

    public void Close()
    {
        Tips.text = string.Empty;
        Tips.transform.parent.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Open();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Close();
    }
}
