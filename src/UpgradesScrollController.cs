/*
 * Shows a list of upgrades in a grid view. Start creates an empty list, and SetData is ignored
 * until Start has run. Each Refresh first sets the cell count to the list length, and each visible
 * cell is then bound to the upgrade at its index.
 */
using System.Collections.Generic;
using frame8.ScrollRectItemsAdapter.Util.GridView;
using UnityEngine.UI;

public class UpgradesScrollController : GridAdapter<MyGridParams, UpgradeCellViewsHolder> {

    /// <summary>
    /// Set only after base.Start, so SetData calls made before then are dropped.
    /// </summary>
    public bool inited = false;
    public List<Upgrade> Data;
    // Use this for initialization
    protected override void Start() {
        // The list must be non-null before any Refresh, because the Refresh override reads
        // Data.Count.
        Data = new List<Upgrade>();
        base.Start();
        inited = true;
    }

    public void SetData(List<Upgrade> data) {
        if (!inited) return;
        // The list reference is stored as passed, so later changes to the caller's list affect
        // what cells read on the next update.
        this.Data = data;
        Refresh(false, true);

    }

    // This is called to refresh the content of the items within each cell views holder. This is specific to this scroller where we have only one cell view holders type.
    // You can have multiple cell views holders types and differentiate between them up here
    protected override void UpdateCellViewsHolder(UpgradeCellViewsHolder viewsHolder) {
        Upgrade item = Data[viewsHolder.ItemIndex];
        viewsHolder.UpdateViews(item);
    }

    // We need to refresh the scroller when we add items, but we need to do that from the base class so here it is
    public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false) {
        // The cell count must match Data before the base refresh, or cell indexes could run past
        // the list.
        _CellsCount = Data.Count;
        base.Refresh(contentPanelEndEdgeStationary, keepVelocity);
    }
}
