/*
 * The trials (GameManager.Trials): the runes that start them and their regeneration, the
 * completed count, the running trial, rewards and the confirmation window.
 */
public class TrialManager
{
    public VariableInt Completed;
    public VariableInt Keys;
    public int tries;
    public int active;

    public VariableComplex RewardSize;
    public VariableComplex TimerWin;
    public VariableComplex TimerFail;
    public VariableComplex maxRunes;
    public VariableComplex apTimeReduction;

    public TrialConfirmation TrialConfirm;

    public void Open()
    {
        // gap: issue 8
    }

    public void Close()
    {
        // gap: issue 8
    }

    public void Offline(int seconds)
    {
        // gap: issue 8
    }

    public void CompleteTrial()
    {
        // gap: issue 8
    }

    public void ExitTrial()
    {
        // gap: issue 8
    }
}
