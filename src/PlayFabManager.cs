/*
 * Signs the player in to PlayFab with a custom ID and stores or fetches one save string under the
 * user-data key "Save". GetUserData reads PlayFabId, which is set only in the login success
 * callback, so a successful Login must come before it. A fetched save is unzipped and passed to
 * GameManager.LoadCloudToCompare. If no save is found, GameManager.LoadWebGL runs instead.
 * OnLogin, OnSave and OnLoad fire on both success and error, so listeners must read PlayfabLogIn
 * or LogINFail to learn the outcome.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using UnityEngine;

public class PlayFabManager : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to run Awake claims this field; later instances leave it unchanged.
    /// </summary>
    public static PlayFabManager instance;
    public string PlayFabId;
    /// <summary>
    /// PlayfabLogIn and LogINFail are set as opposites once an attempt finishes, and both are false
    /// before any attempt completes.
    /// </summary>
    public bool PlayfabLogIn;
    public bool LogINFail;

    public Action OnLogin;
    public Action OnSave;
    public Action OnLoad;

    public string _userID;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            PlayFabId = string.Empty;
            _userID = string.Empty;
        }
    }

    /// <summary>
    /// When userID is "0", OnLogin fires at once with no request and no flags changed, so PlayFabId
    /// stays empty. Otherwise the ID is prefixed, so "123" becomes "Kong123".
    /// </summary>
    public void Login(string userID)
    {
        if (userID == "0")
        {
            OnLogin?.Invoke();
            return;
        }

        userID = "Kong" + userID;
        Debug.Log("LogIN playfab id " + userID);
        Login(PlayFabSettings.TitleId, userID);
    }

    public void Reconnect()
    {
    }

    /// <summary>
    /// With CreateAccount set to true, an unknown CustomId creates a new account instead of
    /// failing. _userID is recorded before the request, so it is set even when login fails.
    /// </summary>
    public void Login(string titleId, string userId)
    {
        _userID = userId;
        var request = new LoginWithCustomIDRequest
        {
            TitleId = titleId,
            CreateAccount = true,
            CustomId = userId
        };

        PlayFabClientAPI.LoginWithCustomID(request, result =>
            {
                PlayFabId = result.PlayFabId;
                Debug.Log("Got PlayFabID: " + PlayFabId);
                PlayfabLogIn = true;
                LogINFail = false;

                if (result.NewlyCreated)
                {
                    Debug.Log("(new account)");
                }
                else
                {
                    Debug.Log("(existing account)");
                }

                OnLogin?.Invoke();
            },
            error =>
            {
                Debug.Log("Error logging in player with custom ID:");
                Debug.Log(error.ErrorMessage + " " + error.HttpCode + " " + error.ErrorDetails);
                LoginFail();
                // LoginFail runs before OnLogin so that listeners already see LogINFail as true.
                OnLogin?.Invoke();
            }
        );
    }

    public void LoginFail()
    {
        PlayfabLogIn = false;
        LogINFail = true;
    }

    /// <summary>
    /// The string replaces the whole "Save" value. GetUserData passes that value to
    /// SaveData.UnzipString, so callers must supply a string in the form UnzipString accepts.
    /// </summary>
    public void SetUserData(string save)
    {
        var request = new UpdateUserDataRequest
        {
            Data = new System.Collections.Generic.Dictionary<string, string>()
            {
                        {"Save", save}
            }
        };

        PlayFabClientAPI.UpdateUserData(request, result =>
            {
                GameManager.Instance.SaveInfo.Open(GameManager.Instance.SaveInfo.save_cloud);
                OnSave?.Invoke();
            },
            error =>
            {
                lost_connection();
                Debug.Log("Got error setting user data");
                Debug.Log(error.ErrorDetails);
                // OnSave fires on error as well, after the SaveInfo message has been skipped.
                OnSave?.Invoke();
            }
        );
    }

    public void GetUserData()
    {
        // With Keys set to null, every user-data key is requested, and the code then picks out
        // "Save".
        var request = new GetUserDataRequest()
        {
            PlayFabId = PlayFabId,
            Keys = null
        };

        PlayFabClientAPI.GetUserData(request, result =>
        {
            // Both no data at all and data without a "Save" key lead to LoadWebGL.
            if (result.Data == null || result.Data.Count == 0) //get WebGL save
            {
                Debug.Log("No user data available");
                GameManager.Instance.LoadWebGL(); 
            }
            else
            {
                UserDataRecord val = null;
                result.Data.TryGetValue("Save", out val);
                if (val != null)
                {
                    var save = SaveData.UnzipString(val.Value);
                    GameManager.Instance.LoadCloudToCompare(save);
                }
                else
                {
                    GameManager.Instance.LoadWebGL();
                }
            }

            // OnLoad fires only after GameManager has been handed the result.
            OnLoad?.Invoke();
        },
            error =>
            {
                lost_connection();
                Debug.Log("Got error retrieving user data:");
                Debug.Log(error.ErrorMessage);
                OnLoad?.Invoke();
            }
        );
    }

    /// <summary>
    /// Only logs each title-data key and value; nothing is stored or returned.
    /// </summary>
    public void ClientGetTitleData()
    {
        var request = new GetTitleDataRequest();

        PlayFabClientAPI.GetTitleData(request, result =>
            {
                Debug.Log("Got the following titleData:");
                foreach (var eachData in result.Data)
                {
                    Debug.Log(eachData.Key + ": " + eachData.Value);
                }
            },
            error =>
            {
                Debug.Log("Got error getting titleData:");
                Debug.Log(error.ErrorMessage);
            }
        );
    }

    public void CheckConnectionForSave()
    {
    }

    /// <summary>
    /// Only the four listed error codes lead to lost_connection, and any other code is ignored.
    /// </summary>
    public void CheckConnection(PlayFabError error)
    {
        if (error.Error == PlayFabErrorCode.NotAuthorized || error.Error == PlayFabErrorCode.NotAuthenticated ||
            error.Error == PlayFabErrorCode.Success || error.Error == PlayFabErrorCode.InvalidParams)
        {
            lost_connection();
        }
    }

    private void lost_connection()
    {
    }
}
