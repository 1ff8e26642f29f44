// Stands in for the Kartridge (Kongregate) SDK's native bindings: the signed-in user comes from the settings
// KARTRIDGE_USER_ID and KARTRIDGE_USERNAME (none set: a guest, id 0), events wait for KongregateAPI_Update,
// and submitted stats are recorded in kartridge_stats.txt in the data folder and in SubmittedStats.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Kongregate
{
	public static class KartridgeBindings
	{
		public delegate void KongregateEventListener(string name, string payload);

		private static KongregateEventListener listener;
		private static readonly Queue<KeyValuePair<string, string>> events = new Queue<KeyValuePair<string, string>>();

		/// <summary>Every stat submitted in this run, in order.</summary>
		public static readonly List<KeyValuePair<string, int>> SubmittedStats = new List<KeyValuePair<string, int>>();

		/// <summary>
		/// Registers the game's listener and starts the session: for a signed-in user a "user" event and an
		/// "auth_token" event are queued; a guest gets none.
		/// </summary>
		public static void KongregateAPI_SetEventListener(KongregateEventListener eventListener)
		{
			listener = eventListener;
			long userId = KongregateServices_GetUserId();
			if (userId != 0)
			{
				events.Enqueue(new KeyValuePair<string, string>("user",
					JsonSerializer.Serialize(new Dictionary<string, object> { { "id", userId }, { "username", KongregateServices_GetUsername() } })));
				events.Enqueue(new KeyValuePair<string, string>("auth_token", KongregateServices_GetGameAuthToken()));
			}
		}

		/// <summary>Delivers the queued events to the registered listener.</summary>
		public static void KongregateAPI_Update()
		{
			while (listener != null && events.Count > 0)
			{
				var e = events.Dequeue();
				listener(e.Key, e.Value);
			}
		}

		public static void KongregateAPI_Shutdown()
		{
			listener = null;
			events.Clear();
		}

		public static string KongregateServices_GetUsername()
		{
			return Environment.GetEnvironmentVariable("KARTRIDGE_USERNAME") ?? "Guest";
		}

		public static long KongregateServices_GetUserId()
		{
			return long.TryParse(Environment.GetEnvironmentVariable("KARTRIDGE_USER_ID"), out long id) ? id : 0;
		}

		/// <summary>A token made locally from the user id; empty for a guest.</summary>
		public static string KongregateServices_GetGameAuthToken()
		{
			long userId = KongregateServices_GetUserId();
			return userId == 0 ? "" : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes("kartridge:" + userId))).ToLowerInvariant();
		}

		public static void KongregateStats_Submit(string statName, int value)
		{
			SubmittedStats.Add(new KeyValuePair<string, int>(statName, value));
			Directory.CreateDirectory(EngineLoop.DataFolder);
			File.AppendAllText(Path.Combine(EngineLoop.DataFolder, "kartridge_stats.txt"), statName + " " + value + "\n");
		}
	}

	/// <summary>Marks a static method that native code calls back (Unity's AOT attribute, here where the caller looks).</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
