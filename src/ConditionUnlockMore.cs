/*
 * Holds while the GameContext value under key reaches value (or stays below it when less is set).
 */
public class ConditionUnlockMore : ConditionUnlockVariable
{
    string key;
    bool less;

    public ConditionUnlockMore(string key, string value, string description, bool showValue = true, BigNumber offset = null, bool less = false)
        : base(null, value, description, showValue)
    {
        this.key = key;
        this.less = less;
    }

    protected override BigNumber current()
    {
        // Looked up at each check: the parts register their keys at different points of the start.
        variable = GameContext.GetResource(key);
        return base.current();
    }

    public override bool Check()
    {
        if (less)
            return current() < value;
        return base.Check();
    }
}
