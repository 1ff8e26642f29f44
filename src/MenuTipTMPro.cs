/*
 * Same tooltip behavior as MenuTip in a separate class. Open sets the text and places the parent
 * panel at this position plus offset; Close clears and hides it.
 */
using TMPro;
using UnityEngine;

public class MenuTipTMPro : MonoBehaviour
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
