/*
 * Connects the game to the store client's native SDK. Update pumps the SDK every frame so its
 * events reach HandleKongregateEvent, and OnDestroy shuts the SDK down. A store event refreshes
 * the inherited username and userId. Stats are sent only once isInitialized is set, and progress
 * stats stop at fixed caps. Login passes the store user id to the backend.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using Kongregate;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class KartridgeAPI : PlatformAPI
{
	private const string TEXT_OK = "☑";
	private const string TEXT_NOT_OK = "☒";
	
	private static KartridgeAPI internalInstance;
	private uint gameId = 0;

	public KartridgeAPI()
	{
		
	}
	
	public override void Init()
	{
		internalInstance = this;
		KartridgeBindings.KongregateAPI_SetEventListener(OnKongregateEvent);
		isInitialized = true;
	}

	void Update() 
	{
		// Native events are delivered from this call, so it must run every frame.
		KartridgeBindings.KongregateAPI_Update();
	}

	// When the API is no longer needed.
	void OnDestroy()
	{
		Debug.Log ("Shutting down the Kongregate API");
		KartridgeBindings.KongregateAPI_Shutdown();
	}
	
	private void HandleKongregateEvent(string name, string payload)
	{
		string eventStr= "[Event:" + name + "] - " + payload;
		Log(eventStr);

		switch(name)
		{
			///////////////////////
			// On Userchange
			///////////////////////
			case "user":
			{
				username =            KartridgeBindings.KongregateServices_GetUsername();
				// The SDK's id is cast to int to fit the inherited userId field.
				userId = (int)        KartridgeBindings.KongregateServices_GetUserId();
				break;
			}
			
			///////////////////////
			// On Auth Token refresh
			///////////////////////
			case "auth_token":
			{
				Log ("Updated Game Auth Token: " + KartridgeBindings.KongregateServices_GetGameAuthToken());
				break;
			}
		}
	}

	private void Log(string text)
	{
		Debug.Log(text);
	}

	// Methods marked like this will be called from native code. In these cases,
	// OnKongregateEvent will be called, which will then call HandleKongregateEvent();
	[MonoPInvokeCallback(typeof(KartridgeBindings.KongregateEventListener))]
	private static void OnKongregateEvent(string name, string payload)
	{
		internalInstance.HandleKongregateEvent(name, payload);
	}

	public override void SubmitStat(string key, int score)
	{
		if (isInitialized)
		{
			// The "initialized" marker always goes through, but other keys only while all-time
			// mana is below the cap.
			if (key == "initialized")
			{
				KartridgeBindings.KongregateStats_Submit(key, score);
			}
			else if (Statistic.ManaAllTime.Value < (BigNumber)"5e1011")
			{
				KartridgeBindings.KongregateStats_Submit(key, score);
			}
		}
	}
	
	public override void RunGameplay()
	{
		gameplay_is_started = true;
		// Goes through SubmitStat, so the marker is dropped if isInitialized is not yet set.
		SubmitStat("initialized", 1);
	}
	
	public override void OnLoad()
	{
		if (GameManager.Instance.CurrentHero.Level.ValueInt < 300)
		{
			SubmitStat("level", GameManager.Instance.CurrentHero.Level.ValueInt);
		}
	}

	public override void GetIDLogin() 
	{		
		// Concatenating with an empty string turns the numeric store id into the login string.
		PlayFabManager.instance.Login("" + KartridgeBindings.KongregateServices_GetUserId());
	}
}
