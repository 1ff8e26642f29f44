// Issue "Gallery of portraits, void mana and void entities, bats, seasonal events and the hidden
// word": jobs 42-45.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class VoidAndEventsTests
{
    [Fact]
    public void Job43_VoidMana() => Fresh.Run(() =>
    {
        var game = new GameRun();
        game.Run("wait 26");
        var gm = GameManager.Instance;
        var profit = gm.Profit.Value;
        var entity = gm.BonusSpawner.Clickables.Find(x => x.isSpawned);

        game.Run("click " + EngineLoop.PathOf(entity.gameObject));
        Assert.False(entity.isSpawned);
        Assert.Equal(1UL, Statistic.ClickableCollect.ValueInt);
        var collected = gm.VoidMana.Value;
        Assert.True(collected > 90 && collected <= 100);
        Assert.Equal(profit * (1 + collected * 0.02), gm.Profit.Value);

        game.Run("wait 1");
        Assert.True(gm.VoidMana.Value < collected);
        Assert.Equal(profit * (1 + gm.VoidMana.Value * 0.02), gm.Profit.Value);

        game.Run("wait 40", "click Orb");
        Assert.Equal(0, gm.VoidMana.Value);
        Assert.Equal(profit, gm.Profit.Value);
    });

    [Fact]
    public void Job45_SeasonalEventsAndHiddenWord() => Fresh.Run(() =>
    {
        Calendar.Today = () => new DateTime(2020, 12, 25);
        var game = new GameRun();
        game.Run("wait 2");
        var calendar = GameManager.Instance.Calendar;
        Assert.True(EngineLoop.Find("NYTree").activeSelf);
        Assert.False(EngineLoop.Find("Pumpkin").activeSelf);

        var word = calendar.HiddenWord;
        string layout() => string.Join(",", word.letters.Select(x => x.label.text));
        string first = layout();
        Assert.Equal("EMRSTYY", string.Concat(first.Replace(",", "").OrderBy(c => c)));
        word.Init(calendar.Word);
        Assert.Equal(first, layout());

        var letter = word.letters.Find(x => x.IsBusy());
        game.Run("click " + EngineLoop.PathOf(letter.gameObject));
        Assert.Equal(Color.red, letter.label.color);

        Calendar.Today = () => new DateTime(2021, 6, 1);
        calendar.Init();
        Assert.False(EngineLoop.Find("NYTree").activeSelf);
        Assert.False(EngineLoop.Find("Pumpkin").activeSelf);
    });
}
