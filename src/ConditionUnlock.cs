/*
 * A condition of an unlock (a class, a companion, a paragon level, a challenge): Check tells
 * whether it holds, Preview gives its line of text.
 */
public abstract class ConditionUnlock
{
    public virtual bool Check()
    {
        // gap: issue 3
        return false;
    }

    public virtual string Preview(bool flag = false)
    {
        // gap: issue 3
        return string.Empty;
    }
}
