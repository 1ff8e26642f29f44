/*
 * The market (GameManager.Shop): the goods bought with rubies, the VIP tiers, time warps and
 * mysteries left, buff packs, the current discounts, and the market view. Init makes the goods once
 * the stats the VIP tiers change exist, and reads the current sale from the title data. Goods
 * bought with rubies grant through their Apply; the real-money packs go to the platform's store.
 */
using System.Collections.Generic;
using LitJson;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Analytics;

public class GoodsManager : MonoBehaviour
{
    /// <summary>The goods bought with rubies; the names are those of the sale's items.</summary>
    public enum Goods
    {
        Warp1,
        Warp2,
        Warp3,
        GetMysteries,
        BuffPack,
    }

    public int VipTier;
    public VipGoodTier1 Vip1;
    public VipGoodTier2 Vip2;
    public VipGoodTier3 Vip3;
    public VipGoodTier4 Vip4;
    public VipGoodTier5 Vip5;

    /// <summary>Free uses of the three time warps, and of "get mysteries".</summary>
    public int[] Warps;
    public int GetMysts;
    public VariableComplex CostReduction;
    public Discounts discounts;
    public MarketVisual Visual;
    public VipUI VipIcon;

    Dictionary<Goods, InappGood> goods;
    /// <summary>Every buff for four hours.</summary>
    List<BuffGood> buff_pack;
    const int buff_pack_cost = 10;

    public void Init()
    {
        Warps = new int[3];
        CostReduction = new VariableComplex(1);
        goods = new Dictionary<Goods, InappGood>
        {
            { Goods.Warp1, new TimeWarp("Time Warp 1h", 5, 3600) },
            { Goods.Warp2, new TimeWarp("Time Warp 8h", 20, 8 * 3600) },
            { Goods.Warp3, new TimeWarp("Time Warp 24h", 50, 24 * 3600) },
            { Goods.GetMysteries, new GetSouls("Get Mysteries", 30) },
        };
        buff_pack = GameManager.Instance.BuffManager.buffs.ConvertAll(b => new BuffGood(b.Description, 0, b, 4 * 3600, "buff_" + b.ID));

        Vip1 = new VipGoodTier1();
        Vip2 = new VipGoodTier2 { prev_tier = Vip1 };
        Vip3 = new VipGoodTier3 { prev_tier = Vip2 };
        Vip4 = new VipGoodTier4 { prev_tier = Vip3 };
        Vip5 = new VipGoodTier5 { prev_tier = Vip4 };

        // The current sale, if the title data holds one.
        discounts = new Discounts();
        PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result =>
        {
            string sale;
            if (result.Data != null && result.Data.TryGetValue("Discounts", out sale))
                discounts.current = JsonMapper.ToObject<Discounts.Sale>(sale);
        }, error => Debug.Log(error.ErrorMessage));
    }

    public int Cost(Goods key)
    {
        return key == Goods.BuffPack ? buff_pack_cost : goods[key].Cost;
    }

    /// <summary>The price charged: the cost, less the current sale's discount on the good.</summary>
    public int Price(Goods key)
    {
        Discounts.SaleItem item = discounts.current == null ? null : discounts.current.items.Find(x => x.name == key.ToString());
        // Truncates the discounted price, so a cost of 30 at 15% off shows 25.
        return item == null ? Cost(key) : (int)(Cost(key) * (1 - item.discount / 100f));
    }

    public void Open()
    {
        Visual.gameObject.SetActive(true);
    }

    public void Close()
    {
        Visual.gameObject.SetActive(false);
    }

    /// <summary>Buys a good for rubies; with too few the real-money panel opens instead.</summary>
    public void Buy(Goods key)
    {
        int cost = Price(key);
        if (GameManager.Instance.Rubies.ValueInt < cost)
        {
            Visual.OpenReal();
            return;
        }
        GameManager.Instance.Rubies.Change(-cost);
        if (key == Goods.BuffPack)
            ActivateBuffPack();
        else
            goods[key].Apply();
        SendEventSpend(key.ToString(), cost);
    }

    /// <summary>Uses a time warp (index 0-2) or "get mysteries" (3) already owned, if one is left.</summary>
    public void Use(int i)
    {
        if (i < 3 ? Warps[i] == 0 : GetMysts == 0) return;
        if (i < 3)
            Warps[i]--;
        else
            GetMysts--;
        goods[Goods.Warp1 + i].Apply();
        Close();
        Open();
    }

    /// <summary>A real-money pack: bought through the platform's store, which grants it.</summary>
    public void BuyReal(int id)
    {
        PlatformAPI.instance.GetKred(id);
    }

    public void BuyVip(int tier)
    {
        VipGoodTier1 vip = vip_of(tier);
        GameManager.Instance.Rubies.Change(-vip.Cost);
        vip.OnBuy();
        VipTier = tier;
        vip.Apply();
        VipIcon.SetTarget(vip);
        if (Visual.gameObject.activeInHierarchy) Visual.ChangeOrbStates();
        SendEventSpend(vip.EventKey, vip.Cost);
    }

    VipGoodTier1 vip_of(int tier)
    {
        switch (tier)
        {
            case 1: return Vip1;
            case 2: return Vip2;
            case 3: return Vip3;
            case 4: return Vip4;
            case 5: return Vip5;
            default: return null;
        }
    }

    public void ActivateBuffPack()
    {
        foreach (BuffGood buff in buff_pack) buff.Apply();
    }

    /// <summary>Takes the VIP bonuses and icon away, while a challenge forbids the market.</summary>
    public void OffVip()
    {
        VipGoodTier1 vip = vip_of(VipTier);
        if (vip != null) vip.Delete();
        VipIcon.SetTarget(null);
    }

    /// <summary>Applies the VIP tier owned, and shows its icon.</summary>
    public void Load()
    {
        VipGoodTier1 vip = vip_of(VipTier);
        if (vip != null) vip.Apply();
        VipIcon.SetTarget(vip);
    }

    public void SendEventSpend(string name, int amount)
    {
        Analytics.CustomEvent("spend", new Dictionary<string, object> { { "item", name }, { "amount", amount } });
    }
}
