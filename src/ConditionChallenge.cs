/*
 * Holds once the challenge with this id is completed.
 */
public class ConditionChallenge : ConditionUnlock
{
    public ConditionChallenge(int id)
    {
        // gap: issue 3
    }
}
