/*
 * The spell choose panel (ScrollPanel.ChoosePanel), opened for one scroll: it offers the spells
 * the current hero can use, the clear-slot button, the autocast modes and the spell sets.
 */
using UnityEngine;

public class SpellChoosePanel : MonoBehaviour
{
    public Scroll scroll;
    public AutocastModes Autocast;

    public void Open(Scroll s)
    {
        scroll = s;
        GameManager.Instance.Scrolls.RecheckSpells();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
