/// <summary>
/// Base type for hero specializations: subclasses override Init, Restart, ApplyEffects and
/// DisableAll, while this base gates unlocking on a condition list and formats bonus numbers for
/// tips. Init must run before CheckConditions, because it creates the list that the check walks.
/// </summary>
public class Spec
{
    public int Tier = 1;

    public UnityEngine.TextAsset file;
    public string Name;
    public System.Collections.Generic.List<IEffect> Skills;

    public string Description;

    public bool Unlocked;

    public System.Collections.Generic.List<ConditionUnlock> Conditions2Unlock;

    public System.Collections.Generic.List<ConditionUnlock> Conditions2Reqs;

    private int level_req = 1;

    /// <summary>
    /// The effective requirement is the stored value minus the game-wide reduction, never below 1.
    /// For example, a stored 5 with a reduction of 7 gives -2, which is raised to 1.
    /// </summary>
    public int LevelReq
    {
        get
        {
            int result = level_req - GameManager.Instance.LevelReduction.ValueInt;
            if(result < 1) { result = 1; }
 return result;
        }
        set { level_req = value; }
    }

    public virtual void Init()
    {
        Conditions2Unlock = new System.Collections.Generic.List<ConditionUnlock>();
        Conditions2Reqs = null;
    }

    public virtual void Restart()
    {

    }

    public virtual void ApplyEffects()
    {

    }

    public virtual void DisableAll()
    {
        
    }

    /// <summary>
    /// Returns true only when every unlock condition passes and stops at the first failure. An
    /// empty list yields true, and Conditions2Reqs is never consulted.
    /// </summary>
    public virtual bool CheckConditions()
    {
        bool conditionsMet = true;
        foreach (ConditionUnlock cu in Conditions2Unlock)
        {
            if (!cu.Check())
            {
                conditionsMet = false;
                break;
            }
        }

        return conditionsMet;
    }

    public string GetBonusAdditive(BigNumber bonus)
    {
        if (Settings.ColoredTips)
            return "<color=#e2b018>" + bonus.ToReadableString("F2") + "</color>";
        else
            return bonus.ToReadableString("F2");
    }

    public string GetBonusAdditive(int bonus)
    {
        if (Settings.ColoredTips)
            return "<color=#e2b018>" + bonus.ToString("F0") + "</color>";
        else
            return bonus.ToString("F0");
    }

    /// <summary>
    /// Turns a multiplier into a percentage gain, so 1.25 reads as 25%.
    /// </summary>
    public string GetBonusMult(BigNumber bonus)
    {
        if (Settings.ColoredTips)
            return "<color=#e2b018>" + ((bonus - 1) * 100).ToReadableString("F2") + "%</color>";
        else
            return ((bonus - 1) * 100).ToReadableString("F2") + "%";
    }
}
