/*
 * An object of the preload scene: starts the Steam stats and achievements report and pumps
 * Steam's callbacks.
 */
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static SteamManager instance;

    public SteamStatsAndAchievements statsAndAchievements;
}
