/*
 * An entry of the spell choose list: a click puts its spell into the open scroll, or toggles its
 * autocast in an autocast mode.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SpellChoose : MonoBehaviour
{
    public Spell Spell;
    public Spells SpellName;
    public Image Icon;
    public TextMeshProUGUI Label;

    public void Choose()
    {
        SpellChoosePanel panel = GameManager.Instance.Scrolls.ChoosePanel;
        AutocastModes.Mode mode = panel.Autocast.mode;
        if (mode != AutocastModes.Mode.none)
        {
            Spell.autocast = Spell.autocast == mode ? AutocastModes.Mode.none : mode;
            return;
        }
        panel.scroll.Set(Spell);
        if (Settings.AutoClose) panel.Close();
    }
}
