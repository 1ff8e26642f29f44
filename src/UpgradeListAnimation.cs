/*
 * A window of the shared slot that Menu switches (upgrades, statistics, exile, achievements): its
 * canvas, its sorting object and whether it is open.
 */
public class UpgradeListAnimation : ListAnimation
{
    public DisableCanvas canvas;
    public ScrollSortingDisable sorting;
    public bool Opened { get { return open_state; } }
}
