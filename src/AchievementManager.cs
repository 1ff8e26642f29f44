/*
 * The achievements (GameManager.AchievManager): the categories and every achievement, the
 * unlocked count and points, the unlock pop-up, the art, the tip, the window and the recently
 * unlocked list. Awake builds its part of the scene: the achievements page with the recent list,
 * the window and the pop-up. Init builds the categories from the data and starts each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    public List<AchievementCategory> AchievList;
    public List<Achievement> AllAchievs;
    public VariableInt AchievUnlocked;
    public VariableInt AchievsPoints;

    public UnlockMessage unlock_message;
    public SpriteAtlas Atlas;
    public Sprite[] Gems;
    public FlexTip Tip;
    public AchievsWindow Window;
    public RecentlyAchievedScrollControll Recently;

    private List<Achievement> recently = new List<Achievement>();

    void Awake()
    {
        AchievUnlocked = new VariableInt(0);
        AchievsPoints = new VariableInt(0);
        GameContext.ContextAddResource(ResourceType.Achiev + "." + ResourceAchiev.Count, AchievUnlocked);
        GameContext.ContextAddResource(ResourceType.Achiev + "." + ResourceAchiev.Points, AchievsPoints);

        // The achievements page (Menu's A) holds the recently unlocked list.
        var page = new GameObject("Achievements").AddComponent<UpgradeListAnimation>();
        page.canvas = page.gameObject.AddComponent<DisableCanvas>();
        page.sorting = page.gameObject.AddComponent<ScrollSortingDisable>();
        Recently = child<RecentlyAchievedScrollControll>(page.transform, "Recently");
        cell<RecentlyAchievedVisual>(Recently._Params).manager = this;

        // The window (Menu's Shift+A): a tab for each group, the show-unlocked toggle and the grid.
        Window = new GameObject("AchievementsWindow").AddComponent<AchievsWindow>();
        Window.page = page;
        Window.canvas = Window.gameObject.AddComponent<DisableCanvas>();
        Window.all = tab(Window.OpenAll, "all");
        Window.common = tab(Window.OpenCommon, "common");
        Window.souces = tab(Window.OpenSources, "souces");
        Window.hero = tab(Window.OpenClasses, "hero");
        Window.pet = tab(Window.OpenPets, "pet");
        Window.secret = tab(Window.OpenSecrest, "secret");
        Window.transform.Find("showUnlocked").GetComponent<Toggle>().onValueChanged.AddListener(x => Window.UpdateData());
        Window.scroll = child<AchievementScrollController>(Window.transform, "scroll");
        cell<AchievementVisual>(Window.scroll._Params).manager = this;
        Tip = child<FlexTip>(Window.transform, "Tip");
        Tip.gameObject.SetActive(false);
        Window.gameObject.SetActive(false);

        // The pop-up: a click on it skips to the next unlock.
        unlock_message = new GameObject("UnlockMessage").AddComponent<UnlockMessage>();
        unlock_message.gameObject.AddComponent<Button>().onClick.AddListener(unlock_message.OnClick);
        unlock_message.gameObject.SetActive(false);
    }

    /// <summary>Builds the categories from the data and starts each; the pop-up shows from here on.</summary>
    public void Init()
    {
        GameContext.ContextAddResource(ResourceType.Achiev + "." + ResourceAchiev.Challenge, GameManager.Instance.ChallengeManager.CompletedChallenges);

        foreach (var format in GlobalData.Achievements)
        {
            Achievement achievement = format.Condition == "Simple"
                ? new SimpleAchievement { parameter = format.Parameter, argument = new BigNumber(format.Argument) }
                : new Achievement();
            achievement.Key = (AchievementKey)Enum.Parse(typeof(AchievementKey), format.Key);
            achievement.Level = int.Parse(format.Level);
            achievement.Name = format.Name.ToCharArray();
            achievement.Description = format.Description;
            achievement.Reward = int.Parse(format.Points);
            achievement.Sprite = format.SpriteKey;
            achievement.manager = this;

            var category = AchievList.Find(x => x.Key == achievement.Key);
            if (category == null)
            {
                category = new AchievementCategory { Key = achievement.Key };
                AchievList.Add(category);
            }
            category.Add(achievement);
            AllAchievs.Add(achievement);
        }

        foreach (var category in AchievList) category.Init();
        unlock_message.show_message = true;
    }

    /// <summary>The level (unlocked count) of each category, by key, for the save.</summary>
    public Dictionary<string, int> Save()
    {
        var levels = new Dictionary<string, int>();
        foreach (var category in AchievList) levels[category.Key.ToString()] = category.Row.FindAll(x => x.Unlocked).Count;
        return levels;
    }

    /// <summary>Gives each category its saved level, with no pop-ups.</summary>
    public void Load(Dictionary<string, int> levels)
    {
        unlock_message.show_message = false;
        foreach (var category in AchievList)
        {
            int level;
            levels.TryGetValue(category.Key.ToString(), out level);
            category.Load(level);
        }
        unlock_message.show_message = true;
    }

    public void AddRecently(Achievement achievement)
    {
        recently.Insert(0, achievement);
        Recently.SetData(recently);
    }

    private Switcher tab(UnityEngine.Events.UnityAction open, string name)
    {
        var switcher = child<Switcher>(Window.transform, name);
        switcher.button.onClick.AddListener(open);
        return switcher;
    }

    private static T child<T>(Transform parent, string name) where T : Component
    {
        var component = new GameObject(name).AddComponent<T>();
        component.transform.SetParent(parent);
        return component;
    }

    /// <summary>Makes the grid's cell template: "views/Achievement" holding the cell's visual.</summary>
    private static T cell<T>(MyGridParams grid) where T : Component
    {
        var views = new GameObject("views");
        views.transform.SetParent(grid.cellPrefab.transform);
        grid.cellPrefab.SetActive(false);
        return child<T>(views.transform, "Achievement");
    }
}
