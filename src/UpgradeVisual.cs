/*
 * A cell of the upgrade grid: shows one upgrade; a click buys it.
 */
using UnityEngine;

public class UpgradeVisual : MonoBehaviour
{
    public void SetUpgrade(Upgrade upgrade)
    {
        // gap: issue 3
    }
}
