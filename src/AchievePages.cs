/// <summary>
/// Five page values, implicitly numbered 0 to 4 in declaration order, from Common to Secret.
/// </summary>
public enum AchievePages {
    Common,
    Sources,
    Classes,
    Pets,
    Secret
}
