/// <summary>
/// Six group values numbered 0 to 5; NotUnlocked, value 5, has no matching page value.
/// </summary>
public enum AchievementGroup {
    Common,
    Sources,
    Classes,
    Pets,
    Secrets,
    NotUnlocked,
}
