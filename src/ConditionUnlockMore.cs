/*
 * Holds while the GameContext value under key reaches value (or stays below it when less is set).
 */
public class ConditionUnlockMore : ConditionUnlock
{
    public ConditionUnlockMore(string key, string value, string description, bool showValue = true, BigNumber offset = null, bool less = false)
    {
        // gap: issue 3
    }
}
