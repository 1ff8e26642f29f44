/*
 * Shows recently unlocked achievements in a grid adapter. The adapter is initialized once by Start
 * or the first SetData, whichever runs first. Each refresh sets the cell count from the list, and
 * cells are filled by index.
 */
using System.Collections.Generic;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine;
using UnityEngine.UI;

public class RecentlyAchievedScrollControll : GridAdapter<MyGridParams, RecentlyAchieveCellViewsHolder>
{
    public bool inited;
    public List<Achievement> Data;

    void init()
    {
        if (!inited)
        {
            Data = new List<Achievement>();
            Init();
            inited = true;
        }
    }

    protected override void Start() { init(); }

    public void SetData(List<Achievement> data)
    {
        init();
        Data = data;
        Refresh(false, true);
    }

    protected override void UpdateCellViewsHolder(RecentlyAchieveCellViewsHolder viewsHolder)
    {
        viewsHolder.UpdateViews(Data[viewsHolder.ItemIndex]);
    }

    public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
    {
        // A null list skips the refresh, leaving the grid's count unchanged.
        if (Data == null) return;
        _CellsCount = Data.Count;
        base.Refresh(contentPanelEndEdgeStationary, keepVelocity);
    }
}
