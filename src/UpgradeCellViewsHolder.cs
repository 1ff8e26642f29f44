/*
 * Finds the UpgradeVisual on the child named "Upgrade" once, when views are collected, then passes
 * it each upgrade the adapter binds to the cell.
 */
using TMPro;
using UnityEngine.UI;
using frame8.ScrollRectItemsAdapter.Util.GridView;

public class UpgradeCellViewsHolder : CellViewsHolder {
    
    UpgradeVisual visual;

    public void UpdateViews(Upgrade upgrade) {
        visual.SetUpgrade(upgrade);
    }

    public override void CollectViews() {
        base.CollectViews();
        visual = views.Find("Upgrade").GetComponent<UpgradeVisual>();
    }
}
