/*
 * Shows a shared tooltip: fills its text, moves the text's parent panel to this object's position
 * plus offset and shows it. Close empties and hides it.
 */
using TMPro;
using UnityEngine;

public class MenuTip : MonoBehaviour
{
    public TextMeshProUGUI Tips;
    public Vector3 offset;

    public virtual void Open(string text)
    {
        Tips.text = text;
        var t = Tips.transform.parent;
        t.position = transform.position + offset;
        t.gameObject.SetActive(true);
    }

    public void Close()
    {
        Tips.text = string.Empty;
        Tips.transform.parent.gameObject.SetActive(false);
    }

}
