/*
 * An object of the preload scene: starts the Steam stats and achievements report and pumps
 * Steam's callbacks.
 */
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static SteamManager instance;

    public SteamStatsAndAchievements statsAndAchievements;

    private bool started;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        statsAndAchievements = gameObject.AddComponent<SteamStatsAndAchievements>();
    }

    void Update()
    {
        // The report starts once the data names the achievements: Steam's values are read only
        // for the names added before they arrive.
        if (!started && GlobalData.Achievements != null)
        {
            started = true;
            SteamBaseManager.IsInitialized = SteamAPI.Init();
            statsAndAchievements.Init();
            if (SteamBaseManager.IsInitialized)
            {
                foreach (var achievement in GlobalData.Achievements)
                {
                    statsAndAchievements.AddAchievement(achievement.Key + "_" + achievement.Level);
                }
            }
        }
        if (SteamBaseManager.IsInitialized)
        {
            SteamAPI.RunCallbacks();
        }
    }
}
