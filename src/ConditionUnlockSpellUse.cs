/*
 * Holds while a spell has been used value times.
 */
public class ConditionUnlockSpellUse : ConditionUnlock
{
    Spells spell;

    public ConditionUnlockSpellUse(Spells spell, string value, string description, bool showValue)
    {
        this.spell = spell;
        this.value = new BigNumber(value);
        this.description = description;
        this.showValue = showValue;
    }

    /// <summary>
    /// The spell's Use count, read from the SpellBook at each check; the base Check holds once it
    /// reaches value, e.g. value "3" from the third use.
    /// </summary>
    protected override BigNumber current()
    {
        return GameManager.Instance.SpellBook.GetSpell(spell).Use.Value;
    }
}
