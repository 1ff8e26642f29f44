/*
 * Shows how full the manual-click shard pool is, as a filler updated each frame. A hover tip shows
 * the pool amount to two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShardsPoolVisual : MonoBehaviour
{

    public Image filler;
    public MenuTip Tip;

    ScrollPanel scrolls;

    Timer timer;

    // Use this for initialization
    void Start()
    {
        scrolls = GameManager.Instance.Scrolls;
    }

    // Update is called once per frame
    void Update()
    {
        filler.fillAmount = scrolls.GetPoolFillPercent();
    }

    public void ShowTip()
    {
        // The returned timer is kept so HideTip can stop it. update_tip refreshes the text and
        // HideTip is passed as the other callback.
        timer = GameManager.Instance.Timers.GetPeriodical(10, 1, update_tip, HideTip, true);
        Tip.Open("Shards in pool " + scrolls.ManualClickShardsPool.ToString("F2"));
    }

    public void HideTip()
    {
        if (timer != null)
            timer.Stop();
        Tip.Close();
    }

    private void update_tip()
    {
        // Only the text changes here; the tip keeps the position set when it opened.
        Tip.Tips.text = "Shards in pool " + scrolls.ManualClickShardsPool.ToString("F2");
    }
}
