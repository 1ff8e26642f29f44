// Issue "Menu shortcuts, settings menu, tutorial, hide-all, tooltips, dialogs, FPS counter and cursor": jobs 46-49.
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// A window counts as open when its Canvas component is enabled, not when its object is active.
    /// </summary>
    static bool on(UpgradeListAnimation window) => window.GetComponent<Canvas>().enabled;

    /// <summary>
    /// Presses each menu shortcut, checks which window it opens and closes, and finally checks that
    /// BlockInput ignores keys.
    /// </summary>
    [Fact]
    public void Job46_MenuKeys() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        var menu = EngineLoop.Find("Menu").GetComponent<Menu>();
        var statistic = menu.Statistics.GetComponent<StatisticVisual>();
        Assert.True(on(menu.Upgrades));
        // Only one of the four windows on this canvas switch is open at a time. S, E, A and U each
        // switch to one of them and close the one before.
        Assert.False(on(menu.Statistics) || on(menu.RebornWindow) || on(menu.Achievements));

        game.Run("key S");
        Assert.True(on(menu.Statistics) && statistic.Active);
        Assert.False(on(menu.Upgrades) || on(menu.RebornWindow) || on(menu.Achievements));

        game.Run("key E");
        Assert.True(on(menu.RebornWindow) && Reborn.WindowActive);
        Assert.False(on(menu.Statistics) || statistic.Active);

        game.Run("key A");
        Assert.True(on(menu.Achievements));
        Assert.False(on(menu.RebornWindow) || Reborn.WindowActive);

        game.Run("key U");
        Assert.True(on(menu.Upgrades));
        Assert.False(on(menu.Achievements));
        // A window switched off is not drawn and takes no clicks.
        Assert.Equal("", game.Run("show Statistics"));
        var showUnlocked = GameManager.Instance.AchievManager.Window.transform.Find("showUnlocked").GetComponent<UnityEngine.UI.Toggle>();
        bool was = showUnlocked.isOn;
        // The toggle is clicked by its full path while the achievements window is switched off.
        // Its value stays the same because the click is not taken.
        game.Run("click " + EngineLoop.PathOf(showUnlocked.gameObject));
        Assert.Equal(was, showUnlocked.isOn);

        game.Run("key H");
        Assert.True(menu.Help.GetComponent<Canvas>().enabled);
        Assert.True(EngineLoop.Find("Help/tw").activeSelf);

        game.Run("key BackQuote");
        Assert.True(menu.SettingsMenu.gameObject.activeSelf);
        Assert.False(menu.SettingsMenu.ChangeLog.activeSelf);
        // L opens settings together with the changelog, even after Close.
        game.Run("click Settings/Close", "key L");
        Assert.True(menu.SettingsMenu.gameObject.activeSelf && menu.SettingsMenu.ChangeLog.activeSelf);

        game.Run("key Backslash");
        Assert.True(menu.FpsCounter.activeSelf);
        game.Run("key Backslash");
        Assert.False(menu.FpsCounter.activeSelf);

        game.Run("key C");
        Assert.True(menu.Character.gameObject.activeSelf);
        game.Run("key J");
        Assert.True(menu.Journal.canvas.GetComponent<Canvas>().enabled && menu.Journal.paragons.gameObject.activeSelf);

        var gm = GameManager.Instance;
        // O does nothing until a paragon level exists. After GameRun.Paragon(1), it opens the
        // attributes panel.
        game.Run("key O");
        Assert.False(gm.AttributeManager.Panel.gameObject.activeSelf);
        GameRun.Paragon(1);
        game.Run("key O");
        Assert.True(gm.AttributeManager.Panel.gameObject.activeSelf);

        // Shift+S and Shift+A open their windows.
        game.Run("hold LeftShift", "key S", "key A", "release LeftShift");
        Assert.True(gm.StatsWindow.gameObject.activeSelf && gm.AchievManager.Window.gameObject.activeSelf);

        // A guest (user id 0) gets no market; its tip says why.
        Assert.Contains("Not available to guest users.", game.Run("key M", "hover Shop", "show Shop"));
        Assert.False(gm.Shop.Visual.gameObject.activeSelf);

        // With 25 clicks and 100 mana, B leaves exactly one upgrade in the active list.
        Statistic.Clicks.SetValue(25);
        GameManager.Instance.Mana.SetValue(100);
        game.Run("wait 0.1", "key B");
        Assert.Single(GameManager.Instance.UpgradeManager.ActiveUpgradeList);

        // With input blocked, S and Backslash do nothing. The achievements window opened by
        // Shift+A stays on and the FPS counter stays off.
        Settings.BlockInput = true;
        game.Run("key S", "key Backslash");
        Assert.True(on(menu.Achievements) && !on(menu.Statistics));
        Assert.False(menu.FpsCounter.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    /// <summary>
    /// Runs twice. The first run switches two settings off, and the second checks after a restart
    /// that they were kept.
    /// </summary>
    [Fact]
    public void Job47_Settings()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            // With flying text off, an orb click creates no animated text.
            game.Run("wait 2", "key BackQuote", "click Settings/FlyingText", "click Settings/Quotes", "click Orb");
            Assert.False(Settings.FlyingText);
            Assert.False(Settings.Quotes);
            Assert.Empty(GameManager.Instance.AnimatedText.active);

            // A level rise says a class quote only while quotes are on (the start's quote is gone by then).
            game.Run("wait 5");
            Statistic.TotalBuildings.SetValue(1000);
            Statistic.ManaSession.SetValue(new BigNumber("1e100"));
            string shown = game.Run("wait 1", "show Hero");
            Assert.True(GameManager.Instance.CurrentHero.Level.ValueInt > 1);
            Assert.DoesNotContain("Quote:", shown);
        });
        Fresh.Run(() =>
        {
            // This run starts from the first run's save. Sound was never changed and is still on.
            var game = new GameRun(keepSave: true);
            game.Run("wait 2", "click Orb");
            Assert.False(Settings.FlyingText);
            Assert.False(Settings.Quotes);
            Assert.True(Settings.SoundOn);
            Assert.Empty(GameManager.Instance.AnimatedText.active);
            game.Run("key BackQuote");
            // The settings toggle shows the loaded value, not a default.
            Assert.False(EngineLoop.Find("Settings").GetComponent<SettingMenu>().FlyingText.isOn);
        });
    }

    /// <summary>
    /// Follows the tutorial: the top bar appears on the first orb click, the buildings after ten
    /// clicks, and the upgrades page after the first building is bought.
    /// </summary>
    [Fact]
    public void Job48_Tutorial() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        var top = GameManager.Instance.Visual.GetComponent<Animator>();
        var buildings = GameManager.Instance.BuildCreator.GetComponent<Animator>();
        var page = EngineLoop.Find("Menu/Upgrades");
        // Triggers[^1] is the last trigger sent to each animator. Both start "off".
        Assert.Equal("off", top.Triggers[^1]);
        Assert.Equal("off", buildings.Triggers[^1]);
        Assert.False(page.activeSelf);

        game.Run("click Orb");
        Assert.Equal("on", top.Triggers[^1]);
        Assert.Equal("off", buildings.Triggers[^1]);

        // Nine more clicks make ten in all, and the buildings list turns "on".
        for (int i = 0; i < 9; i++) game.Run("click Orb");
        Assert.Equal("on", buildings.Triggers[^1]);
        Assert.False(page.activeSelf);

        game.Run("click Buildings/Building1", "wait 0.1");
        // Buying the first building shows the upgrades page and hides the tutorial.
        Assert.True(page.activeSelf);
        Assert.False(EngineLoop.Find("Tutorial").activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Tutorial_MysteriesShowAll() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        // Having two souls skips the tutorial: the top bar and the achievements page show at once.
        Reborn.Souls.SetValue(2);
        game.Run("wait 0.1");
        Assert.Equal("on", GameManager.Instance.Visual.GetComponent<Animator>().Triggers[^1]);
        Assert.True(EngineLoop.Find("Menu/Achievements").activeSelf);
        Assert.False(EngineLoop.Find("Tutorial").activeSelf);
    });

    [Fact]
    public void Tips_ShowWhileThePointerRests() => Fresh.Run(() =>
    {
        var game = new GameRun();
        // The tip appears once the pointer has rested for 0.5 s.
        Assert.Contains("Idle/TipPanel/Tip: <b>Idle mode</b> |  | <b>Off</b> |  | Increase production by 25.00%", game.Run("wait 2", "hover Idle", "wait 0.5", "show Idle"));
        Assert.Contains("Scrolls/Pool/TipsPanel/Tips: Shards in pool ", game.Run("hover Scrolls/Pool", "show Scrolls"));
        Assert.Contains("Tip: Disable 'Reckless' autocast mode.", game.Run("rclick Scrolls/Scroll1", "hover ChoosePanel/Autocast/Reckless", "show ChoosePanel/Autocast"));
        // Hovering nothing closes the open tip, so the shown text is empty.
        Assert.Equal("", game.Run("hover", "show ChoosePanel/Autocast"));
    });

    [Fact]
    public void Job49_Helpers() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        // Space collapses the building list and the upgrade window, and the HideAll button changes
        // sprite. Clicking the button restores all three.
        var hideAll = EngineLoop.Find("HideAll").GetComponent<HideAll>();
        Assert.Same(hideAll.CloseSprite, hideAll.Sprite.sprite);
        var list = GameManager.Instance.BuildCreator.GetComponent<BuildingListAnimation>();
        var window = GameManager.Instance.UpgradeManager.GetComponent<UpgradeListAnimation>();
        game.Run("key Space", "wait 0.5");
        Assert.Same(hideAll.OpenSprite, hideAll.Sprite.sprite);
        Assert.Equal(list.CloseSpacing, list.Grid.spacing.y);
        Assert.Equal(window.CloseSize, window._transform.anchorMin.y);
        game.Run("click HideAll", "wait 0.5");
        Assert.Same(hideAll.CloseSprite, hideAll.Sprite.sprite);
        Assert.Equal(list.OpenSpacing, list.Grid.spacing.y);
        Assert.Equal(window.OpenSize, window._transform.anchorMin.y);

        var confirm = GameManager.Instance.ConfirmWindow;
        string done = "";
        // The option button runs its handler, but the dialog stays open, so the accept click that
        // follows still runs its handler and then closes the dialog.
        confirm.Open("Sure?", () => done += "accept", "And this", () => done += "option ");
        game.Run("click ConfirmWindow/option", "click ConfirmWindow/Accept");
        Assert.Equal("option accept", done);
        Assert.False(confirm.gameObject.activeSelf);
        done = "";
        confirm.Open("Sure?", () => done += "accept", "And this", () => done += "option ", () => done += "decline");
        game.Run("click ConfirmWindow/Decline");
        Assert.Equal("decline", done);
        // A decline handler is not kept past an accept into the next dialog's decline.
        confirm.Open("Sure?", () => done = "", "And this", () => { }, () => done += "decline");
        game.Run("click ConfirmWindow/Accept");
        confirm.Open("Sure?", () => { }, "And this", () => { });
        game.Run("click ConfirmWindow/Decline");
        Assert.Equal("", done);

        var tip = GameManager.Instance.Tip;
        var target = new GameObject("Target").transform;
        target.position = new Vector3(7, 0, 0);
        // Expected position: x is 8 - 350/64 ≈ 2.531, and y is 0.5, the offset's y, because the
        // target's y is 0.
        tip.SetText("Hello", target, new Vector3(0.5f, 0.5f, 0));
        string shown = game.Run("wait 0.1", "show Tip");
        Assert.Contains("Tip/labelPanel/label: Hello", shown);
        Assert.Equal(8 - 350 / 64f, tip.transform.position.x, 3);
        Assert.Equal(0.5f, tip.transform.position.y, 3);
        tip.Close();
        Assert.False(tip.gameObject.activeSelf);

        // After 1.5 s the counter reads 30.0.
        shown = game.Run("key Backslash", "wait 1.5", "show FPS");
        Assert.Contains("FPS/labelPanel/label: 30.0", shown);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Cursor_FollowsTheClassAndTheMouse() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1");
        Assert.Equal("Apprentice", Cursor.texture.name);
        // SetHero switches the class directly, without the class list, and the cursor texture
        // takes the class's name.
        GameManager.Instance.CurrentHero.SetHero(HeroesNames.Druid);
        Assert.Equal("Druid", Cursor.texture.name);
        // Holding the right mouse button (Mouse1) swaps in the "_pressed" texture, and releasing
        // it restores the plain one.
        game.Run("hold Mouse1", "wait 0.1");
        Assert.Equal("Druid_pressed", Cursor.texture.name);
        game.Run("release Mouse1", "wait 0.1");
        Assert.Equal("Druid", Cursor.texture.name);
    });
}
