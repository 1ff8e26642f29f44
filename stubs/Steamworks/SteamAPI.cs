// Stands in for Steamworks.NET's SteamAPI, SteamUtils, ids, results and Callback<T>: no Steam client here, so
// the user-stats calls queue their callbacks and SteamAPI.RunCallbacks delivers them, as the real client does.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}
	}

	public struct CGameID
	{
		public ulong m_GameID;

		public CGameID(AppId_t appId)
		{
			m_GameID = appId.m_AppId;
		}

		public static explicit operator ulong(CGameID id)
		{
			return id.m_GameID;
		}
	}

	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultInvalidParam = 8
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public static class SteamUtils
	{
		// No Steam app is running this build, so the app id is 0; every callback carries the same id.
		public static AppId_t GetAppID()
		{
			return new AppId_t(0);
		}
	}

	/// <summary>
	/// A registration of a handler for callbacks of type T. Like Steamworks.NET's, it lasts while the
	/// returned object is referenced (the caller keeps it in a field).
	/// </summary>
	public sealed class Callback<T>
	{
		private static readonly List<WeakReference<Callback<T>>> registered = new List<WeakReference<Callback<T>>>();
		private readonly Action<T> handler;

		private Callback(Action<T> handler)
		{
			this.handler = handler;
		}

		public static Callback<T> Create(Action<T> handler)
		{
			var callback = new Callback<T>(handler);
			registered.Add(new WeakReference<Callback<T>>(callback));
			return callback;
		}

		internal static void Dispatch(T value)
		{
			registered.RemoveAll(r => !r.TryGetTarget(out _));
			foreach (var reference in registered.ToArray())
			{
				if (reference.TryGetTarget(out var callback))
				{
					callback.handler(value);
				}
			}
		}
	}

	public static class SteamAPI
	{
		private static readonly Queue<Action> pending = new Queue<Action>();
		internal static bool IsRunning;

		public static bool Init()
		{
			IsRunning = true;
			return true;
		}

		/// <summary>
		/// Delivers the callbacks queued so far; those queued by a handler wait for the next call.
		/// </summary>
		public static void RunCallbacks()
		{
			for (int n = pending.Count; n > 0; n--)
			{
				pending.Dequeue()();
			}
		}

		internal static void Post(Action callback)
		{
			pending.Enqueue(callback);
		}
	}
}
