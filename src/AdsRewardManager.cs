/*
 * The rewarded ads: whether an ad is ready, and watching one, which activates the ads reward.
 * The ad service tells the state of the ad shown; once it is watched to the end the reward turns
 * on and its bonus widget shows the time left.
 */
using Advertising;
using UnityEngine;

public class AdsRewardManager : MonoBehaviour
{
    public AdsReward reward;
    public AdsBonusUI bonus;
    public AdsState State;

    public bool CheckAvailable()
    {
        return State != AdsState.Open && RewardedAds.IsAvailable();
    }

    public void Watch()
    {
        RewardedAds.Show(on_ad);
    }

    void on_ad(string adEvent)
    {
        switch (adEvent)
        {
            case RewardedAds.Opened:
                State = AdsState.Open;
                break;
            case RewardedAds.Completed:
                State = AdsState.Complete;
                reward.Activate();
                bonus.gameObject.SetActive(true);
                break;
            case RewardedAds.Abandoned:
                State = AdsState.Abandoned;
                break;
        }
    }
}
