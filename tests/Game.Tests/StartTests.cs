// Issue "Build, CI, the engine stand-in, the core types and the start": jobs 1-3.
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Job1_Start() => Fresh.Run(() =>
    {
        var game = new GameRun();
        string shown = game.Run("wait 2", "show");

        Assert.Contains("Screen/ManaPanel/Mana: 0", shown);
        Assert.Contains("Income: 0.0 per second", shown);
        Assert.Equal(0, EngineLoop.ErrorCount);
        Assert.NotNull(GameManager.Instance);
        Assert.Null(EngineLoop.Find("Preloader"));
        Assert.NotNull(EngineLoop.Find("Platform"));
        Assert.Equal(1, JsonLoader.instance.progress);
    });

    [Fact]
    public void Job2_ClickTheOrb() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        // The click value is read after the two-second start, so the three clicks below are
        // measured against the value then in force.
        var profit = GameManager.Instance.Orb.click_profit.Value;

        string shown = game.Run("click Orb", "click Orb", "click Orb", "show Screen");

        // Exact equality expects no other mana to arrive during the clicks: with a click value of
        // 2, Mana must be 6.
        Assert.Equal(profit * 3, GameManager.Instance.Mana.Value);
        Assert.Equal(3UL, Statistic.Clicks.ValueInt);
        Assert.Contains("Mana: " + (profit * 3).ToReadableString("F0"), shown);
    });

    [Fact]
    public void Job3_IdleBonus() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 2");
        GameManager.Instance.CurrentHero.APSpeed.SetValue(0); // holds the Apprentice's time bonus still
        game.Run("wait 1");
        var profit = GameManager.Instance.Profit.Value;

        // Thirty seconds without a click turn the idle bonus on, which multiplies profit by 1.25:
        // a profit of 4 becomes 5.
        game.Run("wait 30");
        Assert.True(GameManager.Instance.Idle.IdleActive);
        Assert.Equal(profit * 1.25, GameManager.Instance.Profit.Value);

        // One click ends idle, and profit drops back to the baseline read before the wait.
        game.Run("click Orb");
        Assert.False(GameManager.Instance.Idle.IdleActive);
        Assert.Equal(profit, GameManager.Instance.Profit.Value);
    });
}
