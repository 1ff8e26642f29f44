// Stands in for the PlayFab client SDK (PlayFabSettings, PlayFabClientAPI, PlayFabError): a custom-id sign-in
// succeeds locally, user data and title data live in playfab.json in the data folder, callbacks run at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
	}

	public enum PlayFabErrorCode
	{
		Success,
		InvalidParams,
		NotAuthenticated,
		NotAuthorized
	}

	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public int HttpCode;
		public Dictionary<string, List<string>> ErrorDetails;
	}

	public static class PlayFabClientAPI
	{
		private class Store
		{
			// custom id -> PlayFabId of the account it signed in
			public Dictionary<string, string> Accounts { get; set; } = new Dictionary<string, string>();
			// PlayFabId -> that player's user data
			public Dictionary<string, Dictionary<string, string>> UserData { get; set; } = new Dictionary<string, Dictionary<string, string>>();
			public Dictionary<string, string> TitleData { get; set; } = new Dictionary<string, string>();
		}

		// The signed-in player; null before a successful LoginWithCustomID.
		private static string signedIn;

		private static string FilePath => Path.Combine(EngineLoop.DataFolder, "playfab.json");

		private static Store Load()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
		}

		private static void Save(Store store)
		{
			Directory.CreateDirectory(EngineLoop.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
		}

		private static PlayFabError Fail(PlayFabErrorCode code, int httpCode, string message)
		{
			return new PlayFabError { Error = code, HttpCode = httpCode, ErrorMessage = message, ErrorDetails = new Dictionary<string, List<string>>() };
		}

		/// <summary>
		/// Signs in the account of the custom id, creating it the first time; its PlayFabId is derived from the id.
		/// </summary>
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (string.IsNullOrEmpty(request.CustomId))
			{
				errorCallback?.Invoke(Fail(PlayFabErrorCode.InvalidParams, 400, "CustomId is required"));
				return;
			}
			Store store = Load();
			bool newlyCreated = !store.Accounts.TryGetValue(request.CustomId, out string playFabId);
			if (newlyCreated)
			{
				playFabId = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(request.CustomId))).Substring(0, 16);
				store.Accounts[request.CustomId] = playFabId;
				Save(store);
			}
			signedIn = playFabId;
			resultCallback?.Invoke(new LoginResult { PlayFabId = playFabId, NewlyCreated = newlyCreated });
		}

		/// <summary>Sets the given keys of the signed-in player's data.</summary>
		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (signedIn == null)
			{
				errorCallback?.Invoke(Fail(PlayFabErrorCode.NotAuthenticated, 401, "Must be logged in to call this method"));
				return;
			}
			Store store = Load();
			if (!store.UserData.TryGetValue(signedIn, out var data))
			{
				store.UserData[signedIn] = data = new Dictionary<string, string>();
			}
			foreach (var pair in request.Data)
			{
				data[pair.Key] = pair.Value;
			}
			Save(store);
			resultCallback?.Invoke(new UpdateUserDataResult());
		}

		/// <summary>Reads a player's data (the signed-in one's if no PlayFabId is given); Keys null means all keys.</summary>
		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			if (signedIn == null)
			{
				errorCallback?.Invoke(Fail(PlayFabErrorCode.NotAuthenticated, 401, "Must be logged in to call this method"));
				return;
			}
			string playFabId = string.IsNullOrEmpty(request.PlayFabId) ? signedIn : request.PlayFabId;
			Load().UserData.TryGetValue(playFabId, out var data);
			var result = new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>() };
			foreach (var pair in data ?? new Dictionary<string, string>())
			{
				if (request.Keys == null || request.Keys.Contains(pair.Key))
				{
					result.Data[pair.Key] = new UserDataRecord { Value = pair.Value };
				}
			}
			resultCallback?.Invoke(result);
		}

		/// <summary>Reads the title's data: whatever the file holds, empty otherwise.</summary>
		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			resultCallback?.Invoke(new GetTitleDataResult { Data = Load().TitleData });
		}
	}
}
