/*
 * CollectViews finds the AchievementVisual on the child named "Achievement" once, and UpdateViews
 * hands each achievement assigned to the cell to it.
 */
using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine;
using UnityEngine.UI;

public class AchieveCellViewsHolder : CellViewsHolder
{
    AchievementVisual visual;

    public void UpdateViews(Achievement achieve)
    {
        visual.SetAchieve(achieve);
    }

    public override void CollectViews()
    {
        base.CollectViews();
        visual = views.Find("Achievement").GetComponent<AchievementVisual>();
    }
}
