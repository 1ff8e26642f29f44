/*
 * The market (GameManager.Shop): the goods bought with rubies, the VIP tiers, time warps and
 * mysteries left, buff packs, the current discounts, and the market view.
 */
public class GoodsManager
{
    public enum Goods
    {
        // gap: issue 11
    }

    public int VipTier;
    public VipGoodTier1 Vip1;
    public VipGoodTier2 Vip2;
    public VipGoodTier3 Vip3;
    public VipGoodTier4 Vip4;
    public VipGoodTier5 Vip5;

    public int[] Warps;
    public int GetMysts;
    public VariableComplex CostReduction;
    public Discounts discounts;
    public MarketVisual Visual;

    public void Open()
    {
        // gap: issue 11
    }

    public void BuyVip(int tier)
    {
        // gap: issue 11
    }

    public void ActivateBuffPack()
    {
        // gap: issue 11
    }

    public void OffVip()
    {
        // gap: issue 11
    }

    public void Load()
    {
        // gap: issue 11
    }

    public void SendEventSpend(string name, int amount)
    {
        // gap: issue 11
    }
}
