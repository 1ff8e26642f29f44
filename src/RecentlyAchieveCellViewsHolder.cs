/*
 * CollectViews finds the RecentlyAchievedVisual on the child named "Achievement", and UpdateViews
 * passes each achievement to it.
 */
using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine;
using UnityEngine.UI;

public class RecentlyAchieveCellViewsHolder : CellViewsHolder
{
    RecentlyAchievedVisual visual;

    public void UpdateViews(Achievement achieve)
    {
        visual.SetAchieve(achieve);
    }

    public override void CollectViews()
    {
        base.CollectViews();
        visual = views.Find("Achievement").GetComponent<RecentlyAchievedVisual>();
    }
}
