/*
 * Holds while a Variable reaches value.
 */
public class ConditionUnlockVariable : ConditionUnlock
{
    /// <summary>
    /// Protected, so ConditionUnlockMore can refill it from GameContext before each check.
    /// </summary>
    protected Variable variable;

    public ConditionUnlockVariable(Variable variable, string value, string description, bool showValue = true)
    {
        this.variable = variable;
        this.value = new BigNumber(value);
        this.description = description;
        this.showValue = showValue;
    }

    protected override BigNumber current()
    {
        // A null variable counts as 0, so the condition then holds only for a value of 0 or less.
        return variable == null ? 0 : variable.Value;
    }
}
