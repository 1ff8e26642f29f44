/*
 * The rewarded ads: whether an ad is ready, and watching one, which activates the ads reward.
 */
public class AdsRewardManager
{
    public bool CheckAvailable()
    {
        // gap: issue 11
        return false;
    }

    public void Watch()
    {
        // gap: issue 11
    }
}
