// Cloud save and the store platform (issue 12): jobs 40-41. The signed-in user of the Kartridge
// stand-in comes from KARTRIDGE_USER_ID (GameRun.SignedIn).
using System.Collections.Generic;
using Kongregate;
using UnityEngine;
using Xunit;

/// <summary>
/// Each lambda passed to GameRun.SignedIn starts with fresh static state, so one start affects the
/// next only through what the game saved: the local save kept by GameRun(true) and the record held
/// by PlayFab.
/// </summary>
public class CloudTests
{
    /// <summary>The save PlayFab keeps for the user signed in, or null.</summary>
    static SaveData cloud()
    {
        // The result stays null if no record has the key "Save", or if GetUserData has not run its
        // callback by the time it returns.
        SaveData save = null;
        PlayFab.PlayFabClientAPI.GetUserData(new PlayFab.ClientModels.GetUserDataRequest(), result =>
        {
            // The cloud record is decoded with SaveManager.Read, the same reader used for the
            // local save, so its figures compare directly with a local SaveData.
            if (result.Data.TryGetValue("Save", out var record)) save = SaveManager.Read(record.Value);
        }, null);
        return save;
    }

    [Fact]
    public void Job40_CloudSave()
    {
        GameRun.SignedIn(() =>
        {
            var game = new GameRun();
            game.Run("wait 2", "click Orb", "click Orb");
            // The user ID 42 is the value that GameRun.SignedIn puts into the environment before
            // this start.
            Assert.Equal(42, GameManager.Instance.UserID);
            Assert.True(PlayFabManager.instance.PlayfabLogIn);

            string shown = game.Run("key Return", "show SaveInfo");
            Assert.Contains("Label: Game saved to the cloud.", shown);
            // The two Orb clicks above reach the cloud copy as a Clicks statistic of 2.
            Assert.Equal(2UL, cloud().Statistics["Clicks"].ToUlong());
            game.Run("quit");
        });
        // More play as a guest, saved on this machine only.
        Fresh.Run(() => new GameRun(true).Run("wait 2", "click Orb", "key Return"));
        // The next signed-in start shows the local save's larger figures bold, and the cloud save can be chosen.
        GameRun.SignedIn(() =>
        {
            // With the save folder kept, this start loads the local save: 2 clicks from the first
            // start plus 1 guest click gives the 3 asserted below.
            var game = new GameRun(true);
            string shown = game.Run("wait 1", "show CompareSaveWindow");
            Assert.Contains("Local: Local:", shown);
            Assert.Contains("<i>Total earned mana:</i> <b>", shown);
            Assert.Contains("Cloud: Cloud:", shown);
            // No cloud figure is larger than the local one, so the cloud text carries no bold.
            Assert.DoesNotContain("<b>", GameManager.Instance.CompareSave.Cloud.text);
            Assert.False(GameManager.Instance.cloud_inited);
            Assert.Equal(3UL, Statistic.Clicks.ValueInt);

            // Loading the cloud save and confirming replaces the local figures, so Clicks drops
            // from 3 to 2 and cloud_inited turns true only after the choice.
            game.Run("click CompareSaveWindow/LoadCloud", "click ConfirmWindow/Accept");
            Assert.False(EngineLoop.Find("CompareSaveWindow").activeSelf);
            Assert.True(GameManager.Instance.cloud_inited);
            Assert.Equal(2UL, Statistic.Clicks.ValueInt);
            Assert.Equal(0, EngineLoop.ErrorCount);
        });
    }

    [Fact]
    public void CloudSaveAlone_IsLoadedWithoutAsking() => GameRun.SignedIn(() =>
    {
        new GameRun().Run("wait 2", "click Orb", "key Return");
        // Deleting the local key leaves the cloud record as the only save, so the next start has
        // nothing to compare it with.
        PlayerPrefs.DeleteKey(SaveManager.Key);
    }, () =>
    {
        new GameRun(true).Run("wait 1");
        Assert.False(EngineLoop.Find("CompareSaveWindow").activeSelf);
        Assert.True(GameManager.Instance.cloud_inited);
        Assert.Equal(1UL, Statistic.Clicks.ValueInt);
    });

    [Fact]
    public void Job41_PlatformStats() => GameRun.SignedIn(() =>
    {
        new GameRun().Run("wait 2");
        var level = new KeyValuePair<string, int>("level", GameManager.Instance.CurrentHero.Level.ValueInt);
        // The expected order is fixed: the "initialized" entry first, then "level" with the hero's
        // level at the time of the start.
        Assert.Equal(new[] { new KeyValuePair<string, int>("initialized", 1), level }, KartridgeBindings.SubmittedStats);
        Assert.Equal(42, PlatformAPI.instance.userId);

        GameManager.Instance.CurrentHero.Level.SetValue(300);
        PlatformAPI.instance.OnLoad();
        // The count stays at 2, so this OnLoad call after the level change adds no further stat
        // entry.
        Assert.Equal(2, KartridgeBindings.SubmittedStats.Count);
    });
}
