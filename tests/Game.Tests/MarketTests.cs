// Issue "Market, VIP tiers, ads rewards and community links": jobs 34-37.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class MarketTests
{
    // Profit also follows the class bonus, which grows a little each second: compare within 2%.
    private static void near(double expected, BigNumber actual) => Assert.InRange(actual.ToDouble() / expected, 0.98, 1.02);

    /// <summary>
    /// After two seconds the game has started. A non-zero UserID makes the player count as signed
    /// in; with 0 the market is refused, as MenuTests shows.
    /// </summary>
    private static GameRun signedIn()
    {
        var game = new GameRun();
        game.Run("wait 2");
        GameManager.Instance.UserID = 5;
        return game;
    }

    /// <summary>
    /// Buys a buff pack and mysteries with rubies, uses an owned warp, and checks that a real-money
    /// pack changes nothing.
    /// </summary>
    [Fact]
    public void Job34_Market() => Fresh.Run(() =>
    {
        var game = signedIn();
        var gm = GameManager.Instance;
        game.Run("key M");
        Assert.True(gm.Shop.Visual.gameObject.activeSelf);
        Assert.Contains("Market/BuffPack/Cost/labelPanel/label: 10", game.Run("show Market"));

        // The buff pack costs 10, so 12 rubies become 2, and every buff turns active.
        gm.Rubies.SetValue(12);
        game.Run("click Market/BuffPack");
        Assert.Equal(2, gm.Rubies.ValueInt);
        Assert.True(gm.BuffManager.buffs.TrueForAll(b => b.Active));

        // With 1e15 all-time mana, mysteries cost all 30 rubies and grant souls.
        Statistic.ManaAllTime.SetValue(new BigNumber("1e15"));
        gm.Rubies.SetValue(30);
        game.Run("click Market/GetMysteries");
        Assert.Equal(0, gm.Rubies.ValueInt);
        Assert.True(Reborn.Souls.Value > 0);

        // A warp owned is used from its label.
        gm.Shop.Warps[0] = 1;
        // Buying the first building with 100 mana gives a non-zero PPS. Mana is then zeroed, so
        // after the warp the mana on hand is what the warp granted: at least 3000 × PPS.
        gm.Mana.SetValue(100);
        game.Run("click Buildings/Building1");
        gm.Mana.SetValue(0);
        Assert.Contains("Market/Warp1UsesPanel/Warp1Uses: Use (0 left)", game.Run("click Market/Warp1UsesPanel", "show Market"));
        Assert.True(gm.PPS.Value > 0 && gm.Mana.Value >= gm.PPS.Value * 3000);

        // The store is not here: a real-money pack grants nothing.
        gm.Rubies.SetValue(3);
        game.Run("click Market/Special/Pack1");
        Assert.Equal(3, gm.Rubies.ValueInt);
        Assert.True(gm.Shop.Visual.RealPacks[0].activeSelf);
        // The count stays at 0, so the refused purchase logged nothing as an error.
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    /// <summary>
    /// Writes title data with a 15% discount on Warp2 lasting 100 seconds, then checks the marked
    /// price and which purchases are allowed.
    /// </summary>
    [Fact]
    public void Market_Discounts() => Fresh.Run(() =>
    {
        var game = new GameRun();
        Directory.CreateDirectory(GameRun.SaveFolder);
        // The file is written before the first wait, so the game finds it when it starts. The
        // discount list is a JSON string nested inside the outer JSON, hence the double escaping.
        File.WriteAllText(Path.Combine(GameRun.SaveFolder, "playfab.json"),
            "{\"TitleData\":{\"Discounts\":\"{\\\"items\\\":[{\\\"name\\\":\\\"Warp2\\\",\\\"discount\\\":15}],\\\"seconds_left\\\":100}\"}}");
        game.Run("wait 2");
        GameManager.Instance.UserID = 5;
        string shown = game.Run("key M", "show Market");
        // Warp2's price of 20 becomes 20 × 0.85 = 17, shown next to the struck-out 20. Warp1 has
        // no discount and stays at 5.
        Assert.Contains("Market/Warp2/Cost/labelPanel/label: <color=#ffa500ff>17</color> (<s> 20 </s>)", shown);
        Assert.Contains("Market/Warp1/Cost/labelPanel/label: 5", shown);
        Assert.Contains("Market/Discount/stuffPanel/stuff: Warp2 -15%", shown);
        // Bought at the price shown, refused below it.
        GameManager.Instance.Rubies.SetValue(16);
        game.Run("click Market/Warp2");
        Assert.Equal(16, GameManager.Instance.Rubies.ValueInt);
        GameManager.Instance.Rubies.SetValue(17);
        game.Run("click Market/Warp2");
        Assert.Equal(0, GameManager.Instance.Rubies.ValueInt);
    });

    /// <summary>
    /// Buys the tiers with rubies, then exports a tier-1 save and a tier-5 save and loads them over
    /// each other.
    /// </summary>
    [Fact]
    public void Job35_Vip() => Fresh.Run(() =>
    {
        var game = signedIn();
        var gm = GameManager.Instance;
        var profit = gm.Profit.Value.ToDouble();
        var mana = gm.Mana.Value.ToDouble();
        // Twenty rubies buy tier 1 exactly, leaving 0. Tier 1 gives 25% more profit, at least 1000
        // extra mana and four spell sets.
        gm.Rubies.SetValue(20);
        game.Run("key M");
        Assert.False(gm.Shop.Visual.Vip1Orb.active.enabled || gm.Shop.Visual.Vip5Orb.active.enabled);
        game.Run("click Market/UpgradeButton", "wait 1");
        Assert.Equal(1, gm.Shop.VipTier);
        Assert.Equal(0, gm.Rubies.ValueInt);
        near(profit * 1.25, gm.Profit.Value);
        Assert.True(gm.Mana.Value.ToDouble() >= mana + 1e3);
        Assert.Equal(4, gm.SpellBook.SetsPanel.availableSets.ValueInt);
        Assert.True(gm.Shop.Visual.Vip1Orb.active.enabled && gm.Shop.Visual.Vip2Orb.off.enabled);
        Assert.True(gm.Shop.VipIcon.gameObject.activeSelf);
        Assert.Same(gm.Shop.Visual.VIP1, gm.Shop.VipIcon.Icon.sprite);
        gm.Shop.Visual.Left.tip.Open();
        Assert.StartsWith("<b>VIP 1</b>", gm.Shop.Visual.Left.tip.Tips.text);
        Assert.Contains("Vip/TipPanel/Tip: <b>VIP 1</b> |  | Increase profits by 25.00%", game.Run("hover Vip", "show Vip"));
        // The next tier costs 40, more than the 0 rubies left.
        Assert.Contains("Market/VipLavelPanel/VipLavel: <sprite=0> 40", game.Run("show Market"));
        // Too few rubies: the next tier is refused and the real-money panel opens.
        game.Run("click Market/UpgradeButton");
        Assert.Equal(1, gm.Shop.VipTier);
        Assert.True(gm.Shop.Visual.Real.Bools["active"]);
        // 40 + 80 + 120 + 160 = 400 pays for tiers 2 to 5 exactly, so the four upgrades below end
        // at tier 5 with 0 rubies.
        gm.Rubies.SetValue(40 + 80 + 120 + 160);
        // The shown field reads "path: text", so the save string is everything after the first ":
        // ".
        string export()
        {
            string shown = game.Run("click Settings/Saves/Export", "show Settings/Saves/EditorLabel/Field");
            return shown.Substring(shown.IndexOf(": ") + 2).Trim();
        }
        void import(string save) => game.Run("click Settings/Saves/Import", "type Settings/Saves/EditorLabel/Field " + save, "click Settings/Saves/EditorLabel/ImportButton", "wait 1");
        game.Run("key BackQuote");
        string vip1 = export();

        for (int i = 0; i < 4; i++) game.Run("click Market/UpgradeButton", "wait 1");
        Assert.Equal(5, gm.Shop.VipTier);
        Assert.Equal(0, gm.Rubies.ValueInt);
        // A save loaded over the game brings its tier only: tier 1's over tier 5, then tier 5's over tier 1.
        profit = gm.Profit.Value.ToDouble();
        string vip5 = export();
        import(vip1);
        import(vip5);
        near(profit, gm.Profit.Value);
        Assert.Equal(4, gm.SpellBook.SetsPanel.availableSets.ValueInt);
        Assert.Equal(4, gm.LevelReduction.ValueInt);
        Assert.Equal(1.15f, gm.MBSpawner.SpawnRate.ValueFloat, 3);
        Assert.Equal(1.15f, gm.Resources.JarsEff.ValueFloat, 3);
        Assert.Equal(1.1f, gm.Resources.EnchantingBonus.ValueFloat, 3);
        Assert.True(gm.Shop.Visual.Vip5Orb.active.enabled);
        // At the top tier the upgrade button is hidden.
        Assert.False(gm.Shop.Visual.UpgradeButton.activeSelf);
        Assert.True(gm.BuyPackPanel.LeftBA.activeSelf && gm.BuyPackPanel.RightBA.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    /// <summary>
    /// Sets the reward to 3 s and watches twice: the second watch restarts the timer, and the
    /// reward then ends.
    /// </summary>
    [Fact]
    public void Job36_AdsReward() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var gm = GameManager.Instance;
        var ads = Object.FindObjectOfType<AdsRewardManager>();
        Assert.True(EngineLoop.Find("Ads/Watch/button").GetComponent<UnityEngine.UI.Button>().interactable);
        ads.reward.Duration = 3;
        var profit = gm.Profit.Value.ToDouble();
        // 1.5 s into the 3 s reward, profit is doubled, the tip shows 1 second left, and the
        // cooldown fill is between 0.4 and 0.7.
        game.Run("click Ads/Watch/button", "wait 1.5");
        Assert.True(ads.reward.Active);
        near(profit * 2, gm.Profit.Value);
        Assert.Contains("Time left: 1s", game.Run("hover Ads/Bonus", "show Ads/Bonus"));
        Assert.InRange(ads.bonus.CD.fillAmount, 0.4f, 0.7f);

        // Watched again, the reward starts over rather than stacks.
        game.Run("click Ads/Watch/button", "wait 2");
        Assert.True(ads.reward.Active);
        near(profit * 2, gm.Profit.Value);
        game.Run("wait 1.5");
        Assert.False(ads.reward.Active);
        Assert.False(ads.bonus.gameObject.activeSelf);
        near(profit, gm.Profit.Value);
    });

    /// <summary>
    /// Runs twice. The first run opens the three help links, and the second checks after a restart
    /// that the buttons stay hidden.
    /// </summary>
    [Fact]
    public void Job37_Links()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            game.Run("wait 2", "key H", "click Help/tw", "click Help/wi", "click Help/dc");
            var gm = GameManager.Instance;
            // The links open in click order. Each gives one ruby the first time, which makes 3,
            // and the three buttons hide.
            Assert.Equal(new[] { Links.twitter, Links.wiki, Links.discord }, Application.OpenedURLs);
            Assert.Equal(3, gm.Rubies.ValueInt);
            Assert.False(gm.Social.tw.activeSelf || gm.Social.wi.activeSelf || gm.Social.dc.activeSelf);
            // Opening the first link again from code adds a fourth URL but no ruby.
            gm.Social.OpenTwitter();
            Assert.Equal(3, gm.Rubies.ValueInt);
            Assert.Equal(4, Application.OpenedURLs.Count);

            game.Run("key Return", "quit");
        });
        // The links used stay used after a restart.
        Fresh.Run(() =>
        {
            new GameRun(true).Run("wait 2", "key H");
            var gm = GameManager.Instance;
            Assert.False(gm.Social.tw.activeSelf || gm.Social.wi.activeSelf || gm.Social.dc.activeSelf);
            Assert.Equal(3, gm.Rubies.ValueInt);
        });
    }
}
