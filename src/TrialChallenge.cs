/*
 * Start offers two completed challenges through the confirmation panel. Choosing one starts it,
 * and the first callback spends a key and hooks Complete and End to the challenge manager's
 * events. Either handler unhooks both when it fires.
 */
using System;
using System.Linq;

public class TrialChallenge : Trial {
    ChallengeManager manager;
    public TrialChallenge(int id) : base(id) { }
    public override void Start() {
        manager=GameManager.Instance.ChallengeManager;
        var completed = manager.Challenges.FindAll(x => x.Completed);
        // Indices come from keys tries*2 and tries*2+1; on a clash, second moves up one and wraps,
        // e.g. Count 4 with both at 3 gives second 0.
        var first = RandomSeed.Get(GameManager.Instance.Trials.tries*2, 0, completed.Count);
        var second  = RandomSeed.Get(GameManager.Instance.Trials.tries*2+1, 0, completed.Count);
        if (second==first) {
            second++;
            if (second==completed.Count) second=0;
        }
        GameManager.Instance.Trials.TrialConfirm.Open(completed[first], completed[second], StartChallenge);
    }
    void StartChallenge(Challenge challenge) {
        manager.SelectedChallenge=challenge;
        manager.StartChallenge(() => {
            base.Start();
            Load();
        },
        () => {
            GameManager.Instance.Trials.active=-1;
        });
    }
    public override void Load() {
        GameManager.Instance.Trials.active=0;
        base.Load();
        GameManager.Instance.ChallengeManager.afterComplete+=Complete;
        GameManager.Instance.ChallengeManager.afterEscape+=End;
    }
    public override void End() {
        GameManager.Instance.ChallengeManager.afterComplete-=Complete;
        GameManager.Instance.ChallengeManager.afterEscape-=End;
        base.End();
    }
    /// <summary>
    /// Both handlers are removed before the base call, so a later challenge does not fire this
    /// trial again.
    /// </summary>
    public override void Complete() {
        GameManager.Instance.ChallengeManager.afterComplete-=Complete;
        GameManager.Instance.ChallengeManager.afterEscape-=End;
        base.Complete();
    }
}
