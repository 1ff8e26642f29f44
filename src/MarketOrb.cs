/*
 * Turns on one of two images, off or active, and hides the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class MarketOrb : MonoBehaviour {

    public Image off, active;

    public void On()
    {
        off.enabled = false;
        active.enabled = true;
    }

    public void Off()
    {
        off.enabled = true;
        active.enabled = false;
    }
}
