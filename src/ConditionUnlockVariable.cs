/*
 * Holds while a Variable reaches value.
 */
public class ConditionUnlockVariable : ConditionUnlock
{
    public ConditionUnlockVariable(Variable variable, string value, string description, bool showValue = true)
    {
        // gap: issue 3
    }
}
