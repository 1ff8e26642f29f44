/*
 * A button with a hover tip that clears the spell slot open in the choose panel. When the
 * auto-close setting is on, it also closes the panel afterwards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EmptySpellChoose : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text Tip;
    string tip_text;

	public void Start ()
    {
        tip_text = "<b>Clear spell slot.</b>";
	}

    public void Choose()
    {
        GameManager.Instance.Scrolls.ChoosePanel.scroll.Clear(false);

        if(Settings.AutoClose)
        {
            // The tip is hidden first so it is not left showing once the panel closes.
            HideTip();
            GameManager.Instance.Scrolls.ChoosePanel.Close();
        }
    }

    public void ShowTip()
    {
        // Places the tip's parent panel at a fixed offset above and to the right of this button.
        Tip.transform.parent.position = transform.position + new Vector3(0.7f, 0.87f, 0);
        Tip.transform.parent.gameObject.SetActive(true);
        Tip.text = tip_text;
    }

    public void HideTip()
    {
        Tip.text = string.Empty;
        Tip.transform.parent.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ShowTip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HideTip();
    }

}
