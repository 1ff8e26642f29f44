/*
 * Enables the button each frame only while the manager reports an ad is available; a click calls
 * Watch.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchButton : MonoBehaviour
{
    public Button button;
    public AdsRewardManager manager;

    private void Update()
    {
        button.interactable = manager.CheckAvailable();
    }

    public void Watch()
    {
        manager.Watch();
    }
}
