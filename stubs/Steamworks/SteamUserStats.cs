// Stands in for Steamworks.NET's SteamUserStats: the user's stats and achievements live in steam_stats.json
// in the data folder; every name counts as defined (there is no app schema here), unset ones read 0 / locked.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private class Store
		{
			public Dictionary<string, int> Stats { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, bool> Achievements { get; set; } = new Dictionary<string, bool>();
		}

		// Null until a UserStatsReceived callback has brought the stored values in.
		private static Store current;

		/// <summary>The user's achievements as last received or set (true = unlocked).</summary>
		public static IReadOnlyDictionary<string, bool> Achievements => current?.Achievements;

		private static string FilePath => Path.Combine(EngineLoop.DataFolder, "steam_stats.json");

		private static ulong GameId => (ulong) new CGameID(SteamUtils.GetAppID());

		/// <summary>
		/// Asks for the stored values; they arrive with the UserStatsReceived callback on the next RunCallbacks.
		/// </summary>
		public static bool RequestCurrentStats()
		{
			if (!SteamAPI.IsRunning)
			{
				return false;
			}
			SteamAPI.Post(() =>
			{
				current = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				Callback<UserStatsReceived_t>.Dispatch(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
			});
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			if (current == null)
			{
				return false;
			}
			current.Stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			if (current == null)
			{
				return false;
			}
			current.Stats[pchName] = nData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			if (current == null)
			{
				return false;
			}
			current.Achievements.TryGetValue(pchName, out pbAchieved);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			if (current == null)
			{
				return false;
			}
			current.Achievements[pchName] = true;
			return true;
		}

		/// <summary>
		/// Writes the values to the file; the UserStatsStored callback follows on the next RunCallbacks.
		/// </summary>
		public static bool StoreStats()
		{
			if (current == null)
			{
				return false;
			}
			Directory.CreateDirectory(EngineLoop.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(current));
			SteamAPI.Post(() => Callback<UserStatsStored_t>.Dispatch(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK }));
			return true;
		}

		/// <summary>Clears the stats (and achievements if asked) and stores the result.</summary>
		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (current == null)
			{
				return false;
			}
			current.Stats.Clear();
			if (bAchievementsToo)
			{
				current.Achievements.Clear();
			}
			return StoreStats();
		}

		/// <summary>
		/// Shows the progress notice (here a log line); refused for an unlocked achievement or finished progress.
		/// </summary>
		public static bool IndicateAchievementProgress(string pchName, uint nCurProgress, uint nMaxProgress)
		{
			if (!GetAchievement(pchName, out bool achieved) || achieved || nCurProgress >= nMaxProgress)
			{
				return false;
			}
			Debug.Log("Steam: achievement progress " + pchName + " " + nCurProgress + "/" + nMaxProgress);
			return true;
		}
	}
}
