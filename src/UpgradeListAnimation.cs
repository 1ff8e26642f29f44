/*
 * A window of the shared slot that Menu switches (upgrades, statistics, exile, achievements): its
 * canvas, its sorting object and whether it is open. Open and Close set its anchor to OpenSize or
 * CloseSize.
 */
using UnityEngine;

public class UpgradeListAnimation : ListAnimation
{
    public DisableCanvas canvas;
    public ScrollSortingDisable sorting;
    public bool Opened { get { return open_state; } }

    public override void Open()
    {
        _transform.anchorMin = new Vector2(_transform.anchorMin.x, OpenSize);
    }

    public override void Close()
    {
        _transform.anchorMin = new Vector2(_transform.anchorMin.x, CloseSize);
    }
}
