/*
 * Holds once the challenge with this id is completed.
 */
public class ConditionChallenge : ConditionUnlock
{
    int id;

    public ConditionChallenge(int id)
    {
        this.id = id;
    }

    /// <summary>
    /// Searches the manager's list by ID at each call, and gives null when no challenge has this
    /// ID.
    /// </summary>
    Challenge challenge()
    {
        return GameManager.Instance.ChallengeManager.Challenges.Find(x => x.ID == id);
    }

    public override bool Check()
    {
        var c = challenge();
        // A challenge that is not in the list never holds.
        return c != null && c.Completed;
    }

    public override string Preview(bool flag = false)
    {
        var c = challenge();
        // An unknown ID shows as the bare number, e.g. 7 gives "Complete the challenge 7".
        return "Complete the challenge " + (c == null ? id.ToString() : c.Name);
    }
}
