/*
 * The upgrades (GameManager.UpgradeManager): offers those whose conditions hold, buys them, and
 * keeps the bought ones. Init builds every upgrade of the data, cheapest first; each frame the
 * offer (not bought, access met) is checked again and handed to the grid when it has changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    public UpgradesScrollController scroll;
    public List<Upgrade> ActiveUpgradeList;
    public Action<Upgrade> on_buy_upgrade;

    List<Upgrade> upgrades;
    List<Upgrade> offered;

    public void Init()
    {
        upgrades = GlobalData.Upgrades.ConvertAll(x => new Upgrade(x));
        upgrades.Sort((a, b) => a.Cost < b.Cost ? -1 : a.Cost > b.Cost ? 1 : 0);
        ActiveUpgradeList = new List<Upgrade>();
    }

    void Update()
    {
        foreach (var upgrade in ActiveUpgradeList)
            if (upgrade.Class == EffectUpdateType.Conditional)
                upgrade.Update();

        // The grid drops data given before its Start, so the offer waits for it.
        var list = upgrades.FindAll(x => !x.Bought && x.IsAvailable());
        if (scroll.inited && (offered == null || !list.SequenceEqual(offered)))
        {
            offered = list;
            scroll.SetData(offered);
        }
    }

    public bool Buy(Upgrade upgrade)
    {
        if (upgrade.Bought || !upgrade.Buy())
            return false;
        ActiveUpgradeList.Add(upgrade);
        Statistic.BoughtUpgrades.Change(1);
        if (on_buy_upgrade != null)
            on_buy_upgrade(upgrade);
        return true;
    }

    public void BuyAll()
    {
        foreach (var upgrade in upgrades)
            if (!upgrade.Bought && upgrade.IsAvailable())
                Buy(upgrade);
    }

    /// <summary>The exile: the bought upgrades are taken back and offered again.</summary>
    public void Restart()
    {
        foreach (var upgrade in ActiveUpgradeList)
            upgrade.Remove();
        ActiveUpgradeList.Clear();
    }

    /// <summary>Buys again, at no cost, the upgrades a saved game had bought.</summary>
    public void Load(List<string> ids)
    {
        foreach (var upgrade in upgrades.FindAll(x => !x.Bought && ids.Contains(x.ID)))
        {
            GameManager.Instance.Mana.Change(upgrade.Cost);
            Buy(upgrade);
        }
    }

    public bool CanBuy()
    {
        return upgrades.Exists(x => !x.Bought && x.IsAvailable() && GameManager.Instance.Mana.Value >= x.Cost);
    }
}
