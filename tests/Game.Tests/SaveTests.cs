// Saving and loading (issue 12): a saved run comes back on the next start with the time away
// credited, and export and import move a run as text. A start of its own needs fresh static state,
// so each start runs in its own Fresh.Run.
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// Both Fresh.Run blocks in Job39_ExportImport use this file: the first writes the export text
    /// to it and the second reads that text back for import.
    /// </summary>
    static string exported = GameRun.SaveFolder + ".export";

    /// <summary>Twenty clicks, the first mana source, the Druid and Gem Resonance in the first scroll.</summary>
    static void play(GameRun game)
    {
        game.Run("wait 2");
        // These 20 clicks are the ones Statistic.Clicks must still show after the run is loaded.
        for (int i = 0; i < 20; i++) game.Run("click Orb");
        // The Druid is unlocked and LevelReduction is set before the clicks that pick the hero.
        GameManager.Instance.CurrentHero.HeroPanel.HeroMap[HeroesNames.Druid].Unlocked = true;
        GameManager.Instance.LevelReduction.SetValue(200);
        game.Run("click Buildings/Building1", "rclick Hero/Portrait", "click HeroPanel/Druid", "rclick Scrolls/Scroll1", "click ChoosePanel/GemResonance");
    }

    /// <summary>Moves the kept save's time back by the seconds given.</summary>
    static void moveSaveBack(double seconds)
    {
        // The seconds are subtracted from SaveTime, so a negative argument moves the save into the
        // future; OfflineTime_ASaveFromTheFutureGivesNone passes -3600 to place it an hour ahead.
        GameRun.Edit(save => save.SaveTime = save.SaveTime.AddSeconds(-seconds));
    }

    [Fact]
    public void Job38_SaveAndLoad()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            play(game);
            GameManager.Instance.CurrentPet.SetPet(PetNames.Pixie);
            // Key Return writes the save before quit, and the next Fresh.Run loads that save.
            game.Run("key Return", "quit");
        });
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            string shown = game.Run("wait 2", "show Scrolls", "show Buildings/Building1");
            GameManager g = GameManager.Instance;
            Assert.Equal(HeroesNames.Druid, g.CurrentHero.Hero.NameKey);
            Assert.Contains("Scrolls/Scroll1/LabelPanel/Label: Gem Resonance", shown);
            Assert.Contains("Building1/LevelLabelPanel/LevelLabel: 1", shown);
            Assert.Equal(20UL, Statistic.Clicks.ValueInt);
            // The save is read back straight from PlayerPrefs under SaveManager.Key, so the loaded
            // mana can be compared with what was actually written.
            BigNumber saved = SaveManager.Read(PlayerPrefs.GetString(SaveManager.Key)).Mana;
            Assert.True(saved > 9 && g.Mana.Value >= saved);
            Assert.Equal(PetNames.Pixie, g.CurrentPet.Pet.NameKey);
            // Moving the kept save back by an hour makes the third start see 3600 seconds away.
            moveSaveBack(3600);
        });
        Fresh.Run(() =>
        {
            new GameRun(true).Run("wait 2");
            GameManager g = GameManager.Instance;
            // The offline credit must exceed an hour of PPS scaled by OfflineProduction.
            Assert.True(g.Mana.Value > g.PPS.Value * 3600 * g.OfflineProduction.Value);
            // The pet also gains at least one experience point for each second away.
            Assert.True(g.CurrentPet.Pet.TotalExp.Value >= 3600);
            Assert.True(Statistic.OfflineTimeTotal.Value >= 3600);
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void HereticKeepsUpgrade395AfterALoad()
    {
        Fresh.Run(() => GameRun.Save(save =>
        {
            save.Hero = HeroesNames.Heretic;
            save.Classes.Add(HeroesNames.Heretic);
            save.Upgrades.Add("395");
            // The profit buff is saved with 600 seconds left. After the 2-second wait about 598
            // remain, which displays as 00:09:58, so only the prefix 00:09:5 is checked.
            save.Buffs[(int)ResourcesGame.BuffProfit] = 600;
        }));
        Fresh.Run(() =>
        {
            var game = new GameRun(true);
            // VoidPrison must be offered in the choose panel after the load.
            Assert.Contains("ChoosePanel/VoidPrison/", game.Run("wait 2", "rclick Scrolls/Scroll1", "show ChoosePanel"));
            Assert.Contains("Hero/TipPanel/Tip: Generation Time: 40 sec.", game.Run("click ChoosePanel/Close", "hover Hero", "hover Hero/mega_clicks(Clone)", "show Hero"));
            Assert.Contains("Buffs/BuffProfit/TipPanel/Tip: Production doubled. |  | Time left: 00:09:5", game.Run("hover Buffs/BuffProfit", "show Buffs"));
            // A hover with no target clears the tip, so showing Buffs returns nothing.
            Assert.Equal("", game.Run("hover", "show Buffs"));
        });
    }

    [Fact]
    public void SecondEnterWithinTenSecondsDoesNotSave() => Fresh.Run(() =>
    {
        var game = new GameRun();
        // The first Return writes a save that SaveManager.Read can parse.
        game.Run("wait 1", "key Return");
        string first = PlayerPrefs.GetString(SaveManager.Key);
        Assert.NotNull(SaveManager.Read(first));
        game.Run("click Orb", "wait 8", "key Return");
        // Return pressed 8 seconds after the last save does not write, so the stored text is
        // unchanged.
        Assert.Equal(first, PlayerPrefs.GetString(SaveManager.Key));
        // Ten seconds after the first save, Return writes again.
        game.Run("wait 2", "key Return");
        // The Orb click made before the skipped save appears in this later save.
        Assert.Equal(1UL, SaveManager.Read(PlayerPrefs.GetString(SaveManager.Key)).Statistics["Clicks"].ToUlong());
    });

    [Fact]
    public void Job39_ExportImport()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            play(game);
            CraftManager craft = GameManager.Instance.Craft;
            // Item 1 is moved from the drop list into the crafting window grid, so the import must
            // restore it in the grid and not in the drop list.
            Item item = craft.DropList.Find(x => x.ID == 1);
            craft.DropList.Remove(item);
            craft.window.grid.AddData(item);
            GameManager.Instance.Rubies.SetValue(25);
            // The import check expects 5 rubies, so the tier-1 VIP purchase leaves 5 of the 25
            // rubies here.
            GameManager.Instance.Shop.BuyVip(1);
            // Key BackQuote opens the settings, and Export fills the editor field with the save
            // text.
            string shown = game.Run("key BackQuote", "click Settings/Saves/Export", "show Settings/Saves/EditorLabel/Field");
            // The shown line has the form "path: text", so everything after the first ": " is the
            // export text.
            File.WriteAllText(exported, shown.Substring(shown.IndexOf(": ") + 2).Trim());
        });
        Fresh.Run(() =>
        {
            // This start does not load the kept save, so every restored value must come from the
            // import alone.
            var game = new GameRun();
            game.Run("wait 1", "key BackQuote", "click Settings/Saves/Import",
                "type Settings/Saves/EditorLabel/Field " + File.ReadAllText(exported), "click Settings/Saves/EditorLabel/ImportButton");
            GameManager g = GameManager.Instance;
            Assert.Equal(HeroesNames.Druid, g.CurrentHero.Hero.NameKey);
            Assert.Equal(1, g.Buildings[0].building.Level.ValueInt);
            Assert.Equal(Spells.GemResonance, g.Scrolls.Scrolls[0].spell.NameKey);
            Assert.Equal(1, g.Craft.window.grid.Data[0].ID);
            Assert.Equal(1, g.Shop.VipTier);
            Assert.Equal(5, g.Rubies.ValueInt);
            Assert.DoesNotContain(g.Craft.DropList, x => x.ID == 1);
            // After a successful import the editor label is hidden again.
            Assert.False(Object.FindObjectOfType<OutSaveWindow>().EditorLabel.activeSelf);
        });
    }

    [Fact]
    public void ImportOfGarbage_SaysInvalidAndChangesNothing() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 1", "click Orb", "key BackQuote", "click Settings/Saves/Import");
        var mana = GameManager.Instance.Mana.Value;
        string shown = game.Run("type Settings/Saves/EditorLabel/Field not a save", "click Settings/Saves/EditorLabel/ImportButton", "show Settings/Saves");
        Assert.Contains("Label: Save data invalid.", shown);
        // A failed import leaves mana and the click count exactly as they were.
        Assert.Equal(mana, GameManager.Instance.Mana.Value);
        Assert.Equal(1UL, Statistic.Clicks.ValueInt);
    });

    [Fact]
    public void OfflineTime_ASaveFromTheFutureGivesNone()
    {
        Fresh.Run(() =>
        {
            var game = new GameRun();
            game.Run("wait 1");
            // Level 1 of the first building gives the run some production to credit while it is
            // away.
            GameManager.Instance.Buildings[0].building.Level.SetValue(1);
            game.Run("key Return");
            moveSaveBack(-3600);
        });
        Fresh.Run(() =>
        {
            new GameRun(true).Run("wait 2");
            // A save dated in the future must produce no offline credit, so mana stays within 0 to
            // 1.
            Assert.InRange(GameManager.Instance.Mana.Value.ToDouble(), 0, 1);
        });
    }

    [Fact]
    public void ChristmasGift_TakenOnceStaysTakenAndItsBuffsRun()
    {
        Fresh.Run(() =>
        {
            // Calendar.Today is fixed to December 25 for this start.
            Calendar.Today = () => new System.DateTime(2020, 12, 25);
            var game = new GameRun();
            game.Run("wait 2", "click NYTree/Gift");
            // Taking the gift pays 10 rubies.
            Assert.Equal(10, GameManager.Instance.Rubies.ValueInt);
        });
        Fresh.Run(() =>
        {
            Calendar.Today = () => new System.DateTime(2020, 12, 26);
            var game = new GameRun(true);
            // On the next day's start, clicking the gift again pays nothing: the gift is hidden
            // and rubies stay at 10.
            game.Run("wait 2", "click NYTree/Gift");
            Assert.False(EngineLoop.Find("NYTree/Gift").activeSelf);
            Assert.Equal(10, GameManager.Instance.Rubies.ValueInt);
            // Every buff must be active with more than 7 hours left.
            Assert.True(GameManager.Instance.BuffManager.buffs.TrueForAll(x => x.Active && x.CurrentTime > 7 * 3600));
        });
    }
}
