// Issue "Gallery of portraits, void mana and void entities, bats, seasonal events and the hidden
// word": jobs 42-45.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VoidAndEventsTests
{
    [Fact]
    public void Job42_Gallery()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            game.Run("wait 2");
            var gm = GameManager.Instance;
            var druid = gm.Gallery.Classes[HeroesNames.Druid];
            var free = druid.List.Find(x => x.ID == 0);
            // ID 0 is the Druid's active portrait before any purchase; ID 3 is bought below for 50
            // coins, the drop from 60 to 10.
            var grove = druid.List.Find(x => x.ID == 3);

            string shown = game.Run("click Gallery/Tabs/Druid", "show Gallery");
            Assert.Contains("Gallery/LabelPanel/Label: Druid", shown);
            Assert.Contains("Gallery/Druid/Content/GalleryFrame(Clone)/Lock/CostPanel/Cost: 50", shown);
            Assert.False(EngineLoop.Find("Gallery/Apprentice").activeSelf);

            // 49 coins are one short of the 50 cost, so the unlock click leaves the portrait
            // locked, the coins untouched and ID 0 still active.
            gm.Coins.SetValue(49);
            game.Run("click " + EngineLoop.PathOf(grove.Frame), "click Gallery/Preview/UnlockObj");
            Assert.False(grove.Unlocked);
            Assert.Equal(49, gm.Coins.ValueInt);
            Assert.Equal(0, druid.Active);

            gm.CurrentHero.SetHero(HeroesNames.Druid);
            Assert.Equal(free.Frame.name + "(Clone)", gm.CurrentHero.Portrait.Portrait.name);
            gm.Coins.SetValue(60);
            // With 60 coins the unlock takes 50, leaving 10, makes ID 3 active, moves its clone
            // onto the hero's portrait and closes the preview.
            game.Run("click Gallery/Preview/UnlockObj");
            Assert.True(grove.Unlocked);
            Assert.Equal(10, gm.Coins.ValueInt);
            Assert.Equal(3, druid.Active);
            Assert.Equal(grove.Frame.name + "(Clone)", gm.CurrentHero.Portrait.Portrait.name);
            Assert.False(gm.Gallery.Preview.gameObject.activeSelf);

            // A right click on an already unlocked frame selects it again at no cost.
            game.Run("rclick " + EngineLoop.PathOf(free.Frame));
            Assert.Equal(0, druid.Active);
            Assert.Equal(free.Frame.name + "(Clone)", gm.CurrentHero.Portrait.Portrait.name);
        });
        // A save's unlocked IDs count for the class's own portraits alone: the Shaman's 3 leaves the Druid's Grove Keeper locked.
        Fresh.Run(() => GameRun.Save(save => save.Gallery.AddUnlocked(HeroesNames.Shaman, 3)));
        // GameRun(true) starts from the save just written, and the Druid frame still shows its
        // cost of 50.
        Fresh.Run(() => Assert.Contains("Gallery/Druid/Content/GalleryFrame(Clone)/Lock/CostPanel/Cost: 50", new GameRun(true).Run("wait 2", "click Gallery/Tabs/Druid", "show Gallery")));
    }

    // Profit also follows the class bonus, which grows a little each second: compare within 2%.
    private static void near(double expected, BigNumber actual) => Assert.InRange(actual.ToDouble() / expected, 0.98, 1.02);

    [Fact]
    public void Job43_VoidMana() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 26");
        var gm = GameManager.Instance;
        gm.Idle.TimeToIdle.SetValue(1000); // no idle bonus in the profit compared
        var profit = gm.Profit.Value.ToDouble();
        // The test expects at least one void entity on screen by 26 seconds; Find takes the first
        // spawned one.
        var entity = gm.BonusSpawner.Clickables.Find(x => x.isSpawned);

        game.Run("click " + EngineLoop.PathOf(entity.gameObject));
        Assert.False(entity.isSpawned);
        Assert.Equal(1UL, Statistic.ClickableCollect.ValueInt);
        var collected = gm.VoidMana.Value.ToDouble();
        Assert.InRange(collected, 90, 100);
        // Each unit of void mana adds 2% to profit: 95 collected gives a factor of 1 + 95 times
        // 0.02 = 2.9.
        near(profit * (1 + collected * 0.02), gm.Profit.Value);

        game.Run("wait 1");
        Assert.True(gm.VoidMana.Value < collected);
        // The session's totals keep the gain and the most held.
        Assert.Equal(collected, Statistic.VoidManaSession.Value.ToDouble());
        Assert.Equal(collected, Statistic.MaxVoidManaSession.Value.ToDouble());
        near(profit * (1 + gm.VoidMana.Value.ToDouble() * 0.02), gm.Profit.Value);

        // Forty more seconds empty the void mana entirely, and profit returns to the baseline
        // within 2%.
        game.Run("wait 40");
        Assert.Equal(0, gm.VoidMana.Value);
        near(profit, gm.Profit.Value);
    });

    [Fact]
    public void Job44_Bats() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 58");
        var gm = GameManager.Instance;
        var bat = gm.MBSpawner.bonus;
        // At 58 seconds the bat is not yet active; by 61 it is, and a second later its x position
        // has changed, so it moves while active.
        Assert.False(bat.activated);
        game.Run("wait 3");
        Assert.True(bat.activated);
        var x = bat.transform.position.x;
        game.Run("wait 1");
        Assert.NotEqual(x, bat.transform.position.x);

        UnityEngine.Random.InitState(1); // the draws that follow pick void mana, twice the core's bonus
        string shown = game.Run("click Bats/Bat/Visual", "show Bats");
        Assert.Equal(1UL, Statistic.Bats.ValueInt);
        Assert.Equal(1UL, Statistic.BatsInExile.ValueInt);
        // The message shows the 200 added, while the void mana held is only required to lie
        // between 190 and 200.
        Assert.Contains("Bats/Bat/message/textPanel/text: + 200.00", shown);
        Assert.InRange(gm.VoidMana.Value.ToDouble(), 190, 200);
        Assert.False(bat.visual.gameObject.activeSelf);
        // After 2.1 more seconds the bat is hidden, so showing Bats gives an empty string.
        Assert.Equal("", game.Run("wait 2.1", "show Bats"));
        Assert.False(bat.gameObject.activeSelf);
        Assert.Equal(0, EngineLoop.ErrorCount);
    });

    [Fact]
    public void Job45_SeasonalEventsAndHiddenWord() => Fresh.Run(() =>
    {
        // Calendar.Today is assigned a delegate, so the test pins the date; on 25 December NYTree
        // is shown and Pumpkin is hidden.
        Calendar.Today = () => new DateTime(2020, 12, 25);
        var game = new GameRun();
        game.Run("wait 2");
        var calendar = GameManager.Instance.Calendar;
        Assert.True(EngineLoop.Find("NYTree").activeSelf);
        Assert.False(EngineLoop.Find("Pumpkin").activeSelf);

        var word = calendar.HiddenWord;
        string layout() => string.Join(",", word.letters.Select(x => x.label.text));
        string first = layout();
        // Sorting the letters and dropping the commas checks which letters appear, not their
        // order.
        Assert.Equal("EMRSTYY", string.Concat(first.Replace(",", "").OrderBy(c => c)));
        // Running Init again with the same word must give the same layout, so the letter order is
        // fixed for a given word.
        word.Init(calendar.Word);
        Assert.Equal(first, layout());

        // Clicking a letter whose IsBusy returns true turns its label red.
        var letter = word.letters.Find(x => x.IsBusy());
        game.Run("click " + EngineLoop.PathOf(letter.gameObject));
        Assert.Equal(Color.red, letter.label.color);

        Calendar.Today = () => new DateTime(2021, 11, 1);
        // Init is called after each date change before checking the objects: 1 November shows
        // Pumpkin, 1 June shows neither.
        calendar.Init();
        Assert.False(EngineLoop.Find("NYTree").activeSelf);
        Assert.True(EngineLoop.Find("Pumpkin").activeSelf);

        Calendar.Today = () => new DateTime(2021, 6, 1);
        calendar.Init();
        Assert.False(EngineLoop.Find("NYTree").activeSelf);
        Assert.False(EngineLoop.Find("Pumpkin").activeSelf);
    });

    [Fact]
    public void VoidEntities_LeaveAfterTheirLifetimeAndIgnoreClicksWhileAway() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 26");
        var gm = GameManager.Instance;
        var entity = gm.BonusSpawner.Clickables.Find(x => x.isSpawned);
        var away = gm.BonusSpawner.Clickables.Find(x => !x.isSpawned);
        int changes = 0;
        // Counts OnChangeActive events so the long wait below can be checked for at least one
        // change.
        gm.BonusSpawner.OnChangeActive += () => changes++;

        // A click on an entity that is not spawned collects nothing and adds no void mana.
        game.Run("click " + EngineLoop.PathOf(away.gameObject));
        Assert.Equal(0UL, Statistic.ClickableCollect.ValueInt);
        Assert.Equal(0, gm.VoidMana.Value);

        gm.VoidManaManager.VoidCore.SpawnRate = 0; // no more spawns, as with the Exorcist
        // With spawns stopped, 61 seconds let every entity leave, and the collect count stays at
        // zero.
        game.Run("wait 61");
        Assert.False(entity.isSpawned);
        Assert.DoesNotContain(gm.BonusSpawner.Clickables, x => x.isSpawned);
        Assert.True(changes > 0);
        Assert.Equal(0UL, Statistic.ClickableCollect.ValueInt);
    });

    [Fact]
    public void SecretBat_ShowsTheWordsLetterKeptAfterARestart()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            game.Run("wait 58");
            UnityEngine.Random.InitState(42); // the draws that follow make the next bat a secret one
            Assert.Contains("Bats/Bat/message/textPanel/text: <b>M</b>", game.Run("wait 3", "click Bats/Bat/Visual", "show Bats"));
            game.Run("key Return", "quit");
        });
        Fresh.Run(() =>
        {
            new GameRun(true).Run("wait 2");
            Assert.Equal("Y", GameManager.Instance.Calendar.GetCharacterS());
        });
    }
}
