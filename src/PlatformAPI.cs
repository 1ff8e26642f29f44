/*
 * Keeps one persistent platform object: the first instance becomes the static instance and
 * survives scene loads, and later ones destroy themselves. Subclasses override the empty virtual
 * hooks.
 */
using UnityEngine;

public class PlatformAPI : MonoBehaviour
{
    public int userId;
    public static PlatformAPI instance;
    public string username = "Guest";
    public bool gameplay_is_started;
    public bool isInitialized;
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);

        Init();
    }


    public virtual void Init() { }

    public void LogInPlayfab()
    {
        // The PlayFab login uses the numeric userId as its text id.
        PlayFabManager.instance.Login(userId.ToString());
    }

    public virtual void GetIDLogin() { }
    public virtual void SubmitStat(string key, int score) { }
    public virtual void RunGameplay() { }
    public virtual void GetKred(int id) { }
    public virtual void OnLoad() { }

    public void DebugLog(string text)
    {
        Debug.Log(text);
    }
}
