/*
 * Feeds a list of achievements into a grid adapter. SetData initializes the adapter once, swaps in
 * the list and refreshes. Refresh sets the cell count from that list before the base refresh, and
 * each cell is filled from the item at its index.
 */
using System.Collections.Generic;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine;
using UnityEngine.UI;

public class AchievementScrollController : GridAdapter<MyGridParams, AchieveCellViewsHolder>
{
    public bool inited;
    public List<Achievement> Data;

    /// <summary>
    /// Start does nothing, so the adapter is first initialized by the first SetData call.
    /// </summary>
    protected override void Start() { }

    public void SetData(List<Achievement> data)
    {
        if(!inited)
        {
            Data = new List<Achievement>();
            Init();
            inited = true;
        }
        Data = data;
        Refresh(false, true);
    }

    protected override void UpdateCellViewsHolder(AchieveCellViewsHolder viewsHolder)
    {
        viewsHolder.UpdateViews(Data[viewsHolder.ItemIndex]);
    }

    public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
    {
        _CellsCount = Data.Count;
        base.Refresh(contentPanelEndEdgeStationary, keepVelocity);
    }
}
