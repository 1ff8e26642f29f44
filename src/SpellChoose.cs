/*
 * An entry of the spell choose list: a click puts its spell into the open scroll, or toggles its
 * autocast in an autocast mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellChoose
{
    public Spell Spell;
    public Spells SpellName;
    public Image Icon;

    public void Choose()
    {
        // gap: issue 4
    }
}
