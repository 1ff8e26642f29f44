/*
 * The spell book (GameManager.SpellBook): every spell, the ones the current hero can use, their
 * choose entries and the spell sets.
 */
using System.Collections.Generic;

public class SpellBook
{
    public List<Spell> SpellList;
    public List<Spell> AvailableSpells;
    public List<SpellChoose> SpellChooses;
    public SetsPanel SetsPanel;

    public Spell GetSpell(Spells key)
    {
        // gap: issue 4
        return null;
    }

    public void ChangeSpellSet()
    {
        // gap: issue 4
    }

    public BigNumber getRadianceProfit()
    {
        // gap: issue 4
        return 0;
    }
}
