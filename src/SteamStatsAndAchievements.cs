/*
 * Mirrors a set of registered stat and achievement names between local dictionaries and the Steam
 * user-stats API. Init registers the Steam callbacks, resets state and starts a one-minute timer;
 * Update and that timer both call CheckState. CheckState first requests current stats, then, after
 * a successful received callback, sends only the values that differ from the last-read copies and
 * stores them once. Both callbacks refresh the copies through UpdateData, which reads back only
 * names added with AddStat or AddAchievement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class SteamStatsAndAchievements : MonoBehaviour
{
	private CGameID gameID;

	private Callback<UserStatsReceived_t> userStatsReceived;
	private Callback<UserStatsStored_t> userStatsStored;

	/// <summary>
	/// isRecievedStats turns true as soon as the request is issued, while isTrullyRecievedStats
	/// turns true only in a successful received callback, so CheckState sends nothing until real
	/// data has arrived.
	/// </summary>
	private bool isRecievedStats = false;
	private bool isNeedStoreTry = false;
	private bool isInitialized = false;
	private bool isTrullyRecievedStats = false;

	List<string> statsList;
	Dictionary<string, int> stats;
	Dictionary<string, int> storedStats;

	List<string> achievementList;
	Dictionary <string, bool> achievements;
	Dictionary<string, bool> storedAchivements;

	// always call init before updating
	public void Init()
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return;
		}

		isInitialized = true;

		gameID = new CGameID(SteamUtils.GetAppID());
		// Keeping the handles in fields keeps the registrations alive while this component exists.
		userStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		userStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);

		statsList = new List<string>();
		achievementList = new List<string>();

		SetStartState();

		// store data every 1 min
		StartCoroutine(GetRepeatWaitCoroutine(60f, CheckState));
	}

	void Update()
	{
		if (!SteamBaseManager.IsInitialized || !isInitialized)
		{
			return;
		}

		// Runs every frame while a change is pending or no request has been issued, so changes go
		// out on the next frame instead of waiting for the timer.
		if (isNeedStoreTry || !isRecievedStats)
		{
			CheckState();
		}
	}

	#region steam code 

	// can be used for some status (0 - .. ) for achievement
	public int IndicateAchievementProgress(string achievementName, int now, int need)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return -1;
		}
		// Returns 1 if Steam accepted the progress notice, 0 if not, and -1 when Steam is not
		// initialized.
		return SteamUserStats.IndicateAchievementProgress(achievementName, (uint) now, (uint) need) ? 1 : 0;
	}

	public void AddStat(string statName)
	{
		statsList.Add(statName);
	}

	public void AddAchievement(string achievementName)
	{
		achievementList.Add(achievementName);
	}

	public void SetStat(string statName, int count)
	{
		stats[statName] = count;
		// Only marks the change; the value reaches Steam on the next CheckState pass.
		isNeedStoreTry = true;
	}

	public int GetStat(string statName)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return -1;
		}

		if (stats.ContainsKey(statName))
		{
			return stats[statName];
		}
		return -1;
	}

	public void UnlockAchievement(string achievementName)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return;
		}

		// Unknown names are ignored, and a name enters this dictionary only after UpdateData has
		// read it from Steam.
		if (achievements.ContainsKey(achievementName))
		{
			achievements[achievementName] = true;
			isNeedStoreTry = true;
		}
	}

	public int GetAchievementStatus(string achievementName)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return -1;
		}

		if (achievements.ContainsKey(achievementName))
		{
			return (achievements[achievementName]) ? 1 : 0;
		}
		return -1;
	}

	public int ResetAllStats(bool achievementsToo)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return -1;
		}
		// Local state is cleared first, so the next CheckState requests fresh stats instead of
		// resending old values.
		SetStartState();
		return SteamUserStats.ResetAllStats(achievementsToo) ? 1 : 0;
	}

	void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return;
		}

		if ((ulong) gameID == pCallback.m_nGameID)
		{
			// Any result other than OK clears both flags, so CheckState issues a new request.
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				isRecievedStats = true;
				isTrullyRecievedStats = true;
				UpdateData();
			}
			else if (pCallback.m_eResult == EResult.k_EResultInvalidParam)
			{
				isRecievedStats = false;
				isTrullyRecievedStats = false;
			}
			else
			{
				isRecievedStats = false;
				isTrullyRecievedStats = false;
			}
		}
	}

	void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		if (!SteamBaseManager.IsInitialized)
		{
			return;
		}

		if ((ulong) gameID == pCallback.m_nGameID)
		{
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				UpdateData();
			}
		}
	}
	#endregion

	void UpdateData()
	{
		foreach (string stat in statsList)
		{
			int storedStat;
			bool isStored = SteamUserStats.GetStat(stat, out storedStat);
			if (isStored)
			{
				storedStats[stat] = storedStat;
			}

			// Example: if reading "kills" fails and there is no earlier value,
			// storedStats["kills"] becomes -1 and stats gets no entry, so a later SetStat of 0
			// differs and is sent.
			if (!storedStats.ContainsKey(stat))
			{
				storedStats[stat] = -1;
			}

			if (!stats.ContainsKey(stat) && isStored)
			{
				stats[stat] = storedStat;
			}
		}

		foreach (string achievement in achievementList)
		{
			bool storedAchievement;
			bool isRecieved = SteamUserStats.GetAchievement(achievement, out storedAchievement);
			if (isRecieved)
			{
				storedAchivements[achievement] = storedAchievement;
			}

			if (!storedAchivements.ContainsKey(achievement))
			{
				storedAchivements[achievement] = false;
			}

			// && binds tighter than ||, so Steam's value is copied in when the name is new and was
			// read, or whenever Steam reports it unlocked.
			if (!achievements.ContainsKey(achievement) && isRecieved || storedAchievement)
			{
				achievements[achievement] = storedAchievement;
			}
		}

	}

	void CheckState()
	{
		// need to recieve stats firstly
		// next check and update (if necessary)
		if (!isRecievedStats)
		{
			// A true result only means the request was issued; the data arrives later through
			// OnUserStatsReceived.
			isRecievedStats = SteamUserStats.RequestCurrentStats();
		}
		else
		{
			if (!isTrullyRecievedStats)
			{
				return;
			}
			isNeedStoreTry = false;
			bool needStore = false;
			foreach (var achievement in achievements)
			{
				if (storedAchivements[achievement.Key] != achievement.Value)
				{
					// update achievement
					SteamUserStats.SetAchievement(achievement.Key);
					needStore = true;
				}
			}

			foreach (var stat in stats)
			{
				if (storedStats[stat.Key] != stat.Value)
				{
					// update stat
					SteamUserStats.SetStat(stat.Key, stat.Value);
					needStore = true;
				}
			}

			if (needStore)
			{
				// if there was an update - store the new data
				SteamUserStats.StoreStats();
			}
		}
	}

	void SetStartState()
	{
		// stats - the statistics that will be updated to the actual state
		// storedStats - recieved data
		storedStats = new Dictionary<string, int>();
		stats = new Dictionary<string, int>();
		achievements = new Dictionary<string, bool>();
		storedAchivements = new Dictionary<string, bool>();

		isRecievedStats = false;
		isNeedStoreTry = false;
		isTrullyRecievedStats = false;
	}

	/// <summary>
	/// Waits the given seconds, calls onComplete, and repeats for as long as the coroutine runs.
	/// </summary>
	IEnumerator GetRepeatWaitCoroutine(float time, Action onComplete)
	{
		do
		{
			yield return new WaitForSeconds(time);
			onComplete();
		}
		while (onComplete != null);
	}
}
