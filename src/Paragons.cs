/*
 * Builds the ladder of paragon levels as ParagonUI entries and keeps the paragon Level equal to
 * the number of leading entries whose conditions pass. Init creates the forty-four entries through
 * CreateAll and subscribes CheckLevel to the session-time change event. Each CheckLevel rechecks
 * the entries in order, applies effects up to the first locked one, removes them from there on,
 * and hands out the one-time rewards tracked in Awarded. When Level moves, it refreshes the
 * resource bonus and raises onChangeLVL. The IsAvailable properties turn Level into feature gates,
 * and Open scrolls the panel to the next locked entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Paragons : MonoBehaviour
{
    /// <summary>
    /// Template copied by create for every entry. Its labels and ribbon must be assigned, since
    /// ParagonUI.Init writes to them.
    /// </summary>
    public ParagonUI prototype;

    /// <summary>
    /// Entries in level order: index i holds the requirement for Level i + 1, and both CheckLevel
    /// and aligh rely on this order. CreateAll appends to it, so it must already exist when Init
    /// runs.
    /// </summary>
    public List<ParagonUI> list;
    /// <summary>
    /// Parent transform of the created entries, inside the scroll view whose position aligh sets.
    /// </summary>
    public Transform content;
    public ScrollRect scroll;
    /// <summary>
    /// Raised by CheckLevel only when Level differs from its value before the check.
    /// </summary>
    public System.Action onChangeLVL;

    /// <summary>
    /// Count of consecutive unlocked entries from the start of list, recomputed by CheckLevel. Init
    /// sets it to 0.
    /// </summary>
    public int Level;
    /// <summary>The highest level whose award was given (8: crafting resources, 22: enchanting dust); the save keeps it.</summary>
    public int Awarded;

    /// <summary>
    /// Each threshold matches the entry that grants the feature: Level &gt;= n holds only when the
    /// entry named "Level n" and all before it pass. For example, Level 3 needs the first three
    /// entries.
    /// </summary>
    public bool AttributesIsAvailable => Level >= 1;
    public bool ChallengesIsAvailable => Level >= 2;
    public bool TrialsIsAvailable => Level >= 3;
    public bool PetT2IsAvailable => Level >= 5;

    public bool BuyAllIsAvailable => Level >= 20;

    /// <summary>
    /// Item features open at levels 8, 12, 18, 24 and 28, matching the descriptions of those
    /// entries in CreateAll.
    /// </summary>
    public bool ItemsIsAvailable => Level >= 8;
    public bool Items2IsAvailable => Level >= 12;
    public bool Items3IsAvailable => Level >= 18;
    public bool Items4IsAvailable => Level >= 24;
    public bool Items5IsAvailable => Level >= 28;

    public bool EnchantingIsAvailable => Level >= 22;

    public bool ClassT2IsAvailable => Level >= 34;

    /// <summary>
    /// Level stays 0 until a session-time change calls CheckLevel. Preview fills every entry's
    /// requirement text once the entries exist.
    /// </summary>
    public void Init()
    {
        Level = 0;
        CreateAll();

        Statistic.TimeSession.OnChange += CheckLevel;
        foreach (ParagonUI u in list)
            u.Preview();

        // Normalized position 1 scrolls to the top, so the first entry is in view.
        scroll.verticalNormalizedPosition = 1f;
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static event from calling CheckLevel on a destroyed panel.
        Statistic.TimeSession.OnChange -= CheckLevel;
    }

    public void Reset()
    {
        // Clears Unlocked and removes the applied effect of each entry. Level keeps its value
        // until the next CheckLevel rebuilds it, and nothing in this class lowers Awarded, so the
        // level 8 and 22 rewards are not paid again.
        foreach (ParagonUI u in list)
            u.Reset();
    }

    public void Open()
    {
        // Refreshes the requirement texts so they reflect current progress when the panel opens.
        foreach (ParagonUI u in list)
            u.Preview();

        gameObject.SetActive(true);
        // The coroutine starts after SetActive(true) because Unity does not start coroutines on an
        // inactive object. aligh then waits a frame for layout.
        StartCoroutine(aligh());
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    void CreateAll()
    {
        ParagonUI p;
        // A fresh list is made for every entry because ParagonUI.Init stores the list it receives.
        // Adding to one shared list would give each entry all earlier requirements too.
        List<ConditionUnlock> reqs = new List<ConditionUnlock>();
        // A new SimpleEffect is made per entry for the same reason, since each entry applies and
        // deletes its own. The described percentage is (mult − 1) × 100; for example, mult 2.5
        // reads "by 150%".
        SimpleEffect effect;
        // Thresholds are passed as strings; several of them, such as 1e400, lie beyond what a
        // double can hold.
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e10", "Earn mysteries "));
        p = create();
        // Entries without an effect pass null, so their Activation does nothing. The features they
        // name are read from Level through the IsAvailable properties instead.
        p.Init("Level 1", reqs, "Unlocks attributes");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        // ConditionUnlockVariable takes the tracked variable itself, a threshold string and a
        // label text.
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Total, "50", "Earn attributes "));
        p = create();
        p.Init("Level 2", reqs, "Unlocks challenges");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.ChallengeManager.CompletedChallenges, "12", "Complete challenges "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 2;
        p.Init("Level 3", reqs, "Unlocks Trials. Increases profits by 100%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievUnlocked, "300", "Unlock achieves "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 2.5;
        p.Init("Level 4", reqs, "Increases profits by 150%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e60", "Earn mysteries "));
        p = create();
        p.Init("Level 5", reqs, "Unlocks pet Tier 2");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievsPoints, "4000", "Earn achievement points "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 3;
        p.Init("Level 6", reqs, "Increases profits by 200%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.HeroMaxLevelAllTime, "110", "Reach character level "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 3.5;
        p.Init("Level 7", reqs, "Increases profits by 250%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e80", "Earn mysteries "));
        p = create();
        // Level 8 has no effect. Its resource award is paid once by CheckLevel through Awarded.
        p.Init("Level 8", reqs, "Unlocks items crafting ; awards 2000 of each item-crafting resource");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Total, "300", "Earn attributes "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 9", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievUnlocked, "410", "Unlock achieves "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 10", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.TotalResourcesCollected, "10000", "Collect craft resources "));
        p = create();
        effect = new SimpleEffect();
        // Levels 11, 30, 35 and 43 multiply Reborn.SoulPower rather than Profit.
        effect.target = Reborn.SoulPower;
        effect.mult = 3;
        p.Init("Level 11", reqs, "Triples Mysteries power", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e120", "Earn mysteries "));
        p = create();
        p.Init("Level 12", reqs, "Unlock Shoulder and Waist item slots.");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.UnlockedItems, "5", "Unlock items "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 13", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        // UnlockedByTiers is indexed by tier. The labels pair index 1 with Uncommon, 3 with Epic
        // and 4 with Legendary.
        reqs.Add(new ConditionUnlockVariable(Statistic.UnlockedByTiers[1], "4", "Unlock items of at least Uncommon quality "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 14", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.ChallengeManager.CompletedChallenges, "60", "Complete challenges "));
        p = create();
        effect = new SimpleEffect();
        // Levels 15, 19 and 23 target the experience boost of GameManager.Instance.CurrentHero as
        // read during CreateAll.
        effect.target = GameManager.Instance.CurrentHero.ExpBoost;
        effect.mult = 2;
        p.Init("Level 15", reqs, "Doubles character experience gained from actions", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievUnlocked, "500", "Unlock achieves "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 16", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.UnlockedByTiers[3], "2", "Unlock items of at least Epic quality "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 17", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e160", "Earn mysteries "));
        p = create();
        p.Init("Level 18", reqs, "Unlock Neck and Fingers item slots.");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.HeroMaxLevelAllTime, "130", "Reach character level "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.CurrentHero.ExpBoost;
        effect.mult = 3;
        p.Init("Level 19", reqs, "Triples character experience gained from actions", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Total, "500", "Earn attributes "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 20", reqs, "Increases profits by 300%. Unlock option Buy all mana sources.", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievUnlocked, "600", "Unlock achieves "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 21", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e200", "Earn mysteries "));
        p = create();
        // Level 22's dust award is also paid once in CheckLevel. Level 23 then requires collected
        // dust, read from ResourcesCollected[4].
        p.Init("Level 22", reqs, "Unlocks Enchantments; awards 2000 of enchanting dust. Unlocks Experiments.", null);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.ResourcesCollected[4], "2000", "Collect enchanting dust "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.CurrentHero.ExpBoost;
        effect.mult = 3;
        p.Init("Level 23", reqs, "Triples character experience gained from actions", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e240", "Earn mysteries "));
        p = create();
        p.Init("Level 24", reqs, "Unlocks Back and Wrist item slots.");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.HeroMaxLevelAllTime, "150", "Reach character level "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 25", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievsPoints, "11000", "Earn achievement points "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 26", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AttributeManager.Total, "700", "Earn attributes "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 27", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e280", "Earn mysteries "));
        p = create();
        p.Init("Level 28", reqs, "Unlocks Weapon slot.");
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.Bats, "500", "Collect bats "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 29", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.Trials.Completed, "25", "Complete Trials "));
        p = create();
        effect = new SimpleEffect();
        effect.target = Reborn.SoulPower;
        effect.mult = 2;
        p.Init("Level 30", reqs, "Double Mysteries power", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.UnlockedByTiers[4], "6", "Unlock items of at least Legendary quality "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 31", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievUnlocked, "700", "Unlock achieves "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 32", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.HeroMaxLevelAllTime, "175", "Reach character level "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 33", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e300", "Earn mysteries "));
        p = create();
        p.Init("Level 34", reqs, "Unlock Classes Tier 2", null);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.Trials.Completed, "50", "Complete Trials "));
        p = create();
        effect = new SimpleEffect();
        effect.target = Reborn.SoulPower;
        effect.mult = 2;
        p.Init("Level 35", reqs, "Double Mysteries power", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.ResourcesCollected[4], "10000", "Collect enchanting dust "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 36", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e360", "Earn mysteries "));
        p = create();

        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 37", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.UnlockedByTiers[1], "90", "Unlock items of at least Uncommon quality "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 38", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.HeroMaxLevelAllTime, "200", "Reach character level "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 39", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        // From level 37 onward the entries grant only effects; no IsAvailable property reads these
        // levels.
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e400", "Earn mysteries "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 40", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.AchievManager.AchievsPoints, "14000", "Earn achievement points "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 5;
        p.Init("Level 41", reqs, "Increases profits by 400%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(Statistic.UnlockedByTiers[4], "25", "Unlock items of at least Legendary quality "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 4;
        p.Init("Level 42", reqs, "Increases profits by 300%", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockVariable(GameManager.Instance.Trials.Completed, "100", "Complete Trials "));
        p = create();
        effect = new SimpleEffect();
        effect.target = Reborn.SoulPower;
        effect.mult = 2;
        p.Init("Level 43", reqs, "Double Mysteries power", effect);
        list.Add(p);
        reqs = new List<ConditionUnlock>();
        reqs.Add(new ConditionUnlockMore("Base.Souls", "1e450", "Earn mysteries "));
        p = create();
        effect = new SimpleEffect();
        effect.target = GameManager.Instance.Profit;
        effect.mult = 3;
        p.Init("Level 44", reqs, "Increases profits by 200%", effect);
        list.Add(p);
    }

    public void CheckLevel()
    {
        // Kept to detect whether this check moved the level.
        int lastlvl = Level;
        Level = 0;
        int i = 0;
        // Walks in order and stops at the first locked entry, so a later entry counts only if all
        // before it pass. For example, if entries 0–4 pass, 5 fails and 6 passes, Level becomes 5
        // and entry 6 is not activated.
        for (i = 0; i < list.Count; i++)
        {
            list[i].CheckUnlock();
            if (list[i].Unlocked)
            {
                // Activation applies the effect only on the first call, so calling it on every
                // check does not stack the bonus.
                list[i].Activation();
                Level++;
            }
            else
                break;
        }

        // Starting at i deactivates the first failing entry and everything after it. When every
        // entry passes, i equals list.Count and this loop does not run.
        for (int j = i; j < list.Count; j++)
            list[j].Deactivation();

        // Awarded makes each award one-time: it is paid when Level first reaches the threshold,
        // and a later drop and rise of Level does not pay it again. Both blocks can run in one
        // call; a jump from 5 to 22 pays the crafting resources and the dust together.
        if (Level >= 8 && Awarded < 8)
        {
            // Every crafting stock in Craft.map grows by 2000.
            foreach (VariableInt stock in GameManager.Instance.Craft.map.Values)
                stock.Change(2000);
            Awarded = 8;
        }
        if (Level >= 22 && Awarded < 22)
        {
            GameManager.Instance.Craft.EnchantingDust.Change(2000);
            Awarded = 22;
        }

        // applyParagonBonus and onChangeLVL run only on a change, so repeated checks with the same
        // Level do not repeat them.
        if (Level != lastlvl)
        {
            GameManager.Instance.Resources.applyParagonBonus();

            if (onChangeLVL != null)
                onChangeLVL();
        }
    }

    /// <summary>
    /// Removes every applied effect without touching Unlocked, Level or the ribbons. The next
    /// CheckLevel reapplies effects for the leading unlocked entries.
    /// </summary>
    public void OffAll()
    {
        for (int i = 0; i < list.Count; i++)
            list[i].Deactivation();
    }

    ParagonUI create()
    {
        ParagonUI p = Instantiate<ParagonUI>(prototype);
        // SetParent keeps the world transform by default, so local position and scale are reset to
        // put the copy at content's origin with unit scale.
        p.transform.SetParent(content);
        p.transform.localPosition = Vector3.zero;
        p.transform.localScale = Vector3.one;
        // Appending as the last child keeps the hierarchy order equal to list order, which aligh
        // uses.
        p.transform.SetAsLastSibling();
        return p;
    }

    IEnumerator aligh()
    {
        // Waits one frame so layout has placed the entries before their positions are read.
        yield return null;
        float y = 0f;
        // When every entry is unlocked, Level equals list.Count and y stays 0, scrolling to the
        // bottom.
        if (Level < list.Count)
        {
            RectTransform rt = list[Level].GetComponent<RectTransform>();
            // Maps the next locked entry's local y to a normalized scroll position, treating
            // entries as equal in height and stacked downward. With 44 entries of height 100 and
            // the entry at y = -500, y = 1 + (-500) / (100 × 43) ≈ 0.884.
            y = 1f + rt.localPosition.y / (rt.sizeDelta.y * (list.Count - 1));
        }

        scroll.verticalNormalizedPosition = y;
    }
}
