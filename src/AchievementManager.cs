/*
 * The achievements (GameManager.AchievManager): the categories and every achievement, the
 * unlocked count and points, the unlock pop-up, the art, the tip, the window and the recently
 * unlocked list.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager
{
    public List<AchievementCategory> AchievList;
    public List<Achievement> AllAchievs;
    public VariableInt AchievUnlocked;
    public VariableInt AchievsPoints;

    public UnlockMessage unlock_message;
    public SpriteAtlas Atlas;
    public Sprite[] Gems;
    public FlexTip Tip;
    public AchievsWindow Window;

    public void AddRecently(Achievement achievement)
    {
        // gap: issue 9
    }
}
