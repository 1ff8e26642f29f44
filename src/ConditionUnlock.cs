/*
 * A condition of an unlock (a class, a companion, a paragon level, a challenge): Check tells
 * whether it holds, Preview gives its line of text.
 */
public abstract class ConditionUnlock
{
    protected string description;
    protected BigNumber value;
    protected bool showValue = true;

    /// <summary>The amount compared with value; 0 while its source is not there.</summary>
    protected virtual BigNumber current()
    {
        return 0;
    }

    public virtual bool Check()
    {
        return current() >= value;
    }

    /// <summary>
    /// The description, then the target value, or with flag the progress "current / target";
    /// without showValue the description alone, for one that names its target in words.
    /// </summary>
    public virtual string Preview(bool flag = false)
    {
        if (!showValue)
            return description;
        if (flag)
            return description + current().ToReadableString("F0") + " / " + value.ToReadableString("F0");
        return description + value.ToReadableString("F0");
    }
}
