/*
 * The game's counters: this session's and all-time totals that conditions, achievements and the
 * statistics page read. TimeSession is the one-second heartbeat: GameManager adds 1 for each game
 * second, and many parts listen to its OnChange. Register puts the counters into GameContext under
 * the keys the data and the conditions name.
 */
using System.Text;

/// <summary>
/// Register hands these same counter objects to GameContext, and no field here is reassigned after
/// that, so a counter read by key and the one read through this class stay the same object.
/// </summary>
public static class Statistic
{
    public static VariableBignumber ManaAllTime = new VariableBignumber(0);
    public static VariableBignumber ManaSession = new VariableBignumber(0);
    public static VariableBignumber TimeSession = new VariableBignumber(0);
    public static VariableBignumber TimeIdleSession = new VariableBignumber(0);
    public static VariableBignumber TotalBuildings = new VariableBignumber(0);
    public static VariableBignumber BoughtUpgrades = new VariableBignumber(0);
    public static VariableBignumber Ascends = new VariableBignumber(0);
    public static VariableBignumber Clicks = new VariableBignumber(0);
    public static VariableBignumber AutoClicks = new VariableBignumber(0);
    public static VariableBignumber CastSpell = new VariableBignumber(0);
    public static VariableBignumber ShardsSession = new VariableBignumber(0);
    public static VariableBignumber ClickableCollect = new VariableBignumber(0);
    public static VariableBignumber VoidManaSession = new VariableBignumber(0);
    /// <summary>
    /// MaxVoidManaSession, Bats, EnchantingDustExile, UnlockedItems, TotalResourcesCollected and
    /// the two arrays below get no GameContext key from Register, so they are read only through
    /// this class.
    /// </summary>
    public static VariableBignumber MaxVoidManaSession = new VariableBignumber(0);
    public static VariableBignumber PetMaxLevel = new VariableBignumber(0);
    public static VariableBignumber HeroMaxLevelAllTime = new VariableBignumber(0);
    public static VariableBignumber Bats = new VariableBignumber(0);
    public static VariableBignumber BatsInExile = new VariableBignumber(0);
    public static VariableBignumber EnchantingDustExile = new VariableBignumber(0);
    public static VariableBignumber UnlockedItems = new VariableBignumber(0);
    public static VariableBignumber TotalResourcesCollected = new VariableBignumber(0);
    /// <summary>
    /// Each array holds five distinct zeroed counters, indexed 0 to 4, built by counters so that no
    /// two slots share an object.
    /// </summary>
    public static VariableBignumber[] UnlockedByTiers = counters(5);
    public static VariableBignumber[] ResourcesCollected = counters(5);

    // All-time totals, changed through Change.
    public static VariableBignumber AutoClicksTotal = new VariableBignumber(0);
    public static VariableBignumber CastSpellTotal = new VariableBignumber(0);
    public static VariableBignumber ClickableCollectTotal = new VariableBignumber(0);
    public static VariableBignumber HCTotal = new VariableBignumber(0);
    public static VariableBignumber CTTotal = new VariableBignumber(0);
    public static VariableBignumber LSTotal = new VariableBignumber(0);
    // Played and offline seconds over every session, which the save keeps.
    public static VariableBignumber PlayedTimeTotal = new VariableBignumber(0);
    public static VariableBignumber OfflineTimeTotal = new VariableBignumber(0);

    /// <summary>
    /// Builds count separate counters; a count of zero gives an empty array.
    /// </summary>
    private static VariableBignumber[] counters(int count)
    {
        var result = new VariableBignumber[count];
        for (int i = 0; i < count; i++) result[i] = new VariableBignumber(0);
        return result;
    }

    /// <summary>
    /// Forwards to the variable's own Change, so it accepts any Variable, not only these counters.
    /// </summary>
    public static void Change(Variable variable, BigNumber amount)
    {
        variable.Change(amount);
    }

    public static void Register()
    {
        add(ResourceType.Base, ResourceBase.ManaAllTime, ManaAllTime);
        // The key name and the field differ: "Base.ManaTotal" reads ManaSession, and on the next
        // line "Base.PlayedTime" reads this session's seconds, not PlayedTimeTotal.
        add(ResourceType.Base, ResourceBase.ManaTotal, ManaSession);
        add(ResourceType.Base, ResourceBase.PlayedTime, TimeSession);
        add(ResourceType.Base, ResourceBase.PlayedTimeTotal, PlayedTimeTotal);
        add(ResourceType.Base, ResourceBase.OfflineTimeTotal, OfflineTimeTotal);
        add(ResourceType.Base, ResourceBase.IdleTimeSession, TimeIdleSession);
        add(ResourceType.Base, ResourceBase.TotalBuildings, TotalBuildings);
        add(ResourceType.Base, ResourceBase.TotalUpgrades, BoughtUpgrades);
        add(ResourceType.Base, ResourceBase.Ascends, Ascends);
        // BatsInExile is registered under a literal key, not through an enum member as the others
        // are.
        GameContext.ContextAddResource("Base.BatsExile", BatsInExile);
        add(ResourceType.Click, ResourceClick.Total, Clicks);
        add(ResourceType.Click, ResourceClick.AutoTotal, AutoClicks);
        add(ResourceType.Click, ResourceClick.AutoTotalAllTime, AutoClicksTotal);
        add(ResourceType.Spell, ResourceSpell.SpellCast, CastSpell);
        add(ResourceType.Spell, ResourceSpell.SpellCastTotal, CastSpellTotal);
        add(ResourceType.Spell, ResourceSpell.Shards, ShardsSession);
        add(ResourceType.VoidMana, ResourceVoidMana.Collect, ClickableCollect);
        add(ResourceType.VoidMana, ResourceVoidMana.CollectTotal, ClickableCollectTotal);
        add(ResourceType.VoidMana, ResourceVoidMana.Total, VoidManaSession);
        add(ResourceType.Pet, ResourcePet.MaxLevel, PetMaxLevel);
        add(ResourceType.Hero, ResourceHero.MaxLevelAllTime, HeroMaxLevelAllTime);
        add(ResourceType.Hero, ResourceHero.HC, HCTotal);
        add(ResourceType.Hero, ResourceHero.CT, CTTotal);
        add(ResourceType.Hero, ResourceHero.LS, LSTotal);
    }

    private static void add(ResourceType type, System.Enum key, Variable variable)
    {
        // Both parts become their member names in the string, so ResourceType.Click with
        // ResourceClick.Total gives "Click.Total"; since key is any System.Enum, nothing checks
        // that it belongs to the type given.
        GameContext.ContextAddResource(type + "." + key, variable);
    }

    /// <summary>Played time of a class, as its hero slot registers it under "Time.<class>".</summary>
    public static ulong GetClassPlayedTime(HeroesNames hero)
    {
        var time = GameContext.GetResource("Time." + hero);
        // A class with no registered time, such as one never played, counts as 0 instead of
        // failing.
        return time == null ? 0 : time.Value.ToUlong();
    }

    /// <summary>
    /// Seconds as text: "1d 02:03:04" style when clock is set, "1d 2h 3m 4s" otherwise.
    /// </summary>
    public static string time_to_string(BigNumber seconds, bool clock = false)
    {
        // Negative input is clamped to 0. Worked example: 93784 seconds gives days 1, hours
        // 93784/3600 = 26, 26 % 24 = 2, minutes 1563 % 60 = 3, secs 4.
        ulong total = seconds < 0 ? 0 : seconds.ToUlong();
        ulong days = total / 86400, hours = total / 3600 % 24, minutes = total / 60 % 60, secs = total % 60;
        var sb = new StringBuilder();
        // Days have no upper bound and prefix both styles, so 93784 seconds becomes "1d 02:03:04"
        // or "1d 2h 3m 4s".
        if (days > 0) sb.Append(days).Append("d ");
        // The clock style always shows hours, minutes and seconds with two digits, so 65 seconds
        // becomes "00:01:05".
        if (clock)
            return sb.Append(hours.ToString("00")).Append(':').Append(minutes.ToString("00")).Append(':').Append(secs.ToString("00")).ToString();
        // A larger unit forces the smaller ones to show even when zero: 3600 gives "1h 0m 0s", 65
        // gives "1m 5s", and 0 gives "0s".
        if (days > 0 || hours > 0) sb.Append(hours).Append("h ");
        if (days > 0 || hours > 0 || minutes > 0) sb.Append(minutes).Append("m ");
        return sb.Append(secs).Append('s').ToString();
    }
}
