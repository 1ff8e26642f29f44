/*
 * The upgrades (GameManager.UpgradeManager): offers those whose conditions hold, buys them, and
 * keeps the bought ones.
 */
using System;
using System.Collections.Generic;

public class UpgradeManager
{
    public List<Upgrade> ActiveUpgradeList;
    public Action<Upgrade> on_buy_upgrade;

    public void BuyAll()
    {
        // gap: issue 3
    }

    public bool CanBuy()
    {
        // gap: issue 3
        return false;
    }
}
