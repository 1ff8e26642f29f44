/*
 * The statistics page: its label shows the values of StatsOnPanel and the Statistic counters,
 * refreshed each frame while it is the active page.
 */
using System.Text;
using TMPro;
using UnityEngine;

public class StatisticVisual : MonoBehaviour
{
    public bool Active;
    public TextMeshProUGUI Label;

    // The name and GameContext key of each StatsOnPanel value, in its order.
    static readonly string[] names = { "Mana", "Income", "Void mana", "Mysteries", "Click profit", "Critical chance", "Critical profit" };
    static readonly string[] keys = { "Base.Mana", "Base.PPS", "VoidMana.Value", "Base.Souls", "Click.Profit", "Click.CritChance", "Click.CritProfit" };

    void Update()
    {
        if (!Active) return;

        var sb = new StringBuilder();
        for (var stat = StatsOnPanel.Mana; stat <= StatsOnPanel.CritProfit; stat++)
        {
            // A value whose part is not in the game has no key and no line.
            var value = GameContext.GetResource(keys[(int)stat]);
            if (value != null) sb.Append(names[(int)stat]).Append(": ").AppendLine(value.Value.ToReadableString());
        }
        count(sb, "Mana this exile", Statistic.ManaSession);
        count(sb, "Mana all time", Statistic.ManaAllTime);
        count(sb, "Clicks", Statistic.Clicks);
        count(sb, "Autoclicks", Statistic.AutoClicks);
        count(sb, "Spells cast", Statistic.CastSpell);
        count(sb, "Mana sources", Statistic.TotalBuildings);
        count(sb, "Upgrades", Statistic.BoughtUpgrades);
        count(sb, "Void entities", Statistic.ClickableCollect);
        count(sb, "Bats", Statistic.Bats);
        count(sb, "Exiles", Statistic.Ascends);
        sb.Append("Played time: ").AppendLine(Statistic.time_to_string(Statistic.TimeSession.Value));
        sb.Append("Idle time: ").Append(Statistic.time_to_string(Statistic.TimeIdleSession.Value));
        Label.text = sb.ToString();
    }

    static void count(StringBuilder sb, string name, Variable counter)
    {
        sb.Append(name).Append(": ").AppendLine(counter.Value.ToReadableString("F0"));
    }
}
