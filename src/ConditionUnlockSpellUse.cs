/*
 * Holds while a spell has been used value times.
 */
public class ConditionUnlockSpellUse : ConditionUnlock
{
    public ConditionUnlockSpellUse(Spells spell, string value, string description, bool showValue)
    {
        // gap: issue 3
    }
}
