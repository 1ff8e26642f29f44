/// <summary>
/// Base trial: starting takes one from Keys, while completing and ending hand off to the trial
/// manager.
/// </summary>
public class Trial {
    public int ID;
    public Trial(int id) => ID=id;
    public virtual void Start() => GameManager.Instance.Trials.Keys.Change(-1);
    public virtual void Complete() => GameManager.Instance.Trials.CompleteTrial();
    public virtual void End() => GameManager.Instance.Trials.ExitTrial();
    public virtual void Load() { }
}
