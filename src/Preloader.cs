/*
 * Loads scene "main" in the background with activation held and shows the combined progress of the
 * scene load and JSON loading. Once progress reaches 1, it activates the scene and calls
 * PlatformAPI.instance.RunGameplay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Preloader : MonoBehaviour
{
    public GameObject PlayButton;
    public GameObject Registration;
    public Image ProgressFiller;
    public Text LabelPercent;
    public Image Playfab;
    public Sprite log_in;
    public Sprite not_log_in;
    public Toggle mute;
    public GameObject optional;

    public AsyncOperation Async;

    public float progress = 0;
    bool loadJsons = false;

    bool playenabled = false;

    private void Awake()
    {
        PlayButton.SetActive(false);
    }
    void Start()
    {
        Async = SceneManager.LoadSceneAsync("main");
        Async.allowSceneActivation = false;
        loadJsons = false;
        PlayButton.SetActive(true);

        // The PlayFab icon is shown only when a PlayFabManager exists, and Update reads the login
        // state only in that case.
        Playfab.enabled = (PlayFabManager.instance != null);
    }

    void Update()
    {
        if (Playfab.enabled)
            Playfab.sprite = PlayFabManager.instance.PlayfabLogIn ? log_in : not_log_in;
        if (progress >= 1)
        {
            ProgressFiller.fillAmount = 1;
            LabelPercent.text = "complete";
            // playenabled makes Update call Play at most once.
            if (!playenabled) Play();
        }
        else
        {
            // Unity holds Async.progress at 0.9 while activation is off, so adding 0.1 reaches 1.
            // Scaling by 0.9 and adding a tenth of JSON progress then gives 1.0 × 0.9 + 1 / 10 =
            // 1.0 once both finish.
            progress = Async.progress + 0.1f;
            if (!loadJsons && progress > 0.5f)
            {
                JsonLoader.instance.LoadAll();
                loadJsons = true;
            }
            progress *= 0.9f;
            progress += JsonLoader.instance.progress / 10;

            ProgressFiller.fillAmount = progress;
            LabelPercent.text = (progress * 100).ToString("F0");
        }
    }

    public void Play()
    {
        playenabled = true;
        ProgressFiller.transform.parent.gameObject.SetActive(false);
        LabelPercent.gameObject.SetActive(false);
        PlayButton.SetActive(false);
        Settings.Mute = mute.isOn;
        RunLevel();
        PlatformAPI.instance.RunGameplay();
    }

    public void RunLevel()
    {
        Async.allowSceneActivation = true;
    }
}
