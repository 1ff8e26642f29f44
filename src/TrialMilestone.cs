/*
 * Pairs a trial-count requirement with an effect and a description. Apply and Remove switch the
 * effect on or off, and isActive matches whichever was called last.
 */
using TMPro;

public class TrialMilestone {
    public int Requirement;
    public SimpleEffect Effect;
    public string Description;
    public bool isActive;

    public TrialMilestone(int req, SimpleEffect effect, string descr) {
        Requirement = req; 
        Effect = effect;
        Description = descr;
    }

    public void Apply() {
        isActive = true;
        Effect.Apply();
    }

    public void Remove() {
        isActive = false;
        Effect.Delete();
    }
}
