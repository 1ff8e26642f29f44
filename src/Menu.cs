/*
 * Keyboard and button entry point for the game's windows. Four main windows share one screen slot
 * and are switched by the Open* methods. Each method turns the other canvases off, snaps the
 * chosen window to fill its anchors and turns it on. It also sets statistic.Active and
 * Reborn.WindowActive, so only the visible window counts as active. Update maps single keys to
 * those windows and to other panels reached through GameManager.Instance, skips everything while
 * Settings.BlockInput is set, and throttles manual saves with a timer.
 */
using System.Collections;
using UnityEngine;


public class Menu : MonoBehaviour
{

    public UpgradeListAnimation Upgrades;
    public UpgradeListAnimation RebornWindow;
    public UpgradeListAnimation Statistics;
    public UpgradeListAnimation Achievements;
    public DisableCanvas Help;
    public GameObject Ads;
    public GoodsManager Market;
    public SettingMenu SettingsMenu;
    public Journal Journal;
    public CharacterPanel Character;
    public GameObject FpsCounter;
    public GameObject SkipPanel;

    /// <summary>
    /// The StatisticVisual on the Statistics window, read in Start; its Active flag is raised only
    /// by OpenStatistic.
    /// </summary>
    private StatisticVisual statistic;

    private Vector3 upgrade_def_position;

    /// <summary>
    /// True for ten seconds after a manual save; further Enter presses during that time do nothing.
    /// </summary>
    private bool block_save;


    // Use this for initialization
    void Start()
    {
        // The upgrades window's starting position becomes the shared slot for all four windows.
        upgrade_def_position = Upgrades.transform.position;


        statistic = Statistics.GetComponent<StatisticVisual>();


        // Starts on the upgrades window, so the other three canvases begin switched off.
        OpenUpgrades();

        Upgrades.transform.position = upgrade_def_position;
        Statistics.transform.position = upgrade_def_position;
        RebornWindow.transform.position = upgrade_def_position;
        Achievements.transform.position = upgrade_def_position;
    }

    // Update is called once per frame
    void Update()
    {
        // While input is blocked, no shortcut is handled, including save.
        if (Settings.BlockInput)
            return;

        if (Input.GetKeyDown(KeyCode.U))
        {
            OpenUpgrades();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            OpenStatistic();
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            OpenRebornWindow();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            OpenAchievements();
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            Help.On();
            GameManager.Instance.Social.Open();
        }

        // Needs a nonzero user id. During a challenge, the market opens only when the challenge
        // rules allow it.
        if (Input.GetKeyDown(KeyCode.M) && GameManager.Instance.UserID != 0)
        {
            if (GameManager.Instance.ChallengeManager.ActiveChallenge == null ||
                GameManager.Instance.ChallengeManager.ActiveChallenge != null && GameManager.Instance.ChallengeManager.ActiveChallenge.Rules.Market)
            {
                Market.Open();
            }
        }

        if (Input.GetKeyDown(KeyCode.BackQuote))
        {
            SettingsMenu.Open();
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            Character.Open();
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            GameManager.Instance.Craft.window.Open();
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            if (GameManager.Instance.Paragon.AttributesIsAvailable)
            {
                GameManager.Instance.AttributeManager.Panel.Open();
            }
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            SettingsMenu.Open();
            SettingsMenu.OpenChangeLog();
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            Journal.Open();
        }

        // R and T always open the journal, but switch to the challenge tab only from paragon
        // level 2 and to the trial tab only from level 3.
        if (Input.GetKeyDown(KeyCode.R))
        {
            Journal.Open();
            if (GameManager.Instance.Paragon.Level >= 2)
            {
                Journal.OpenChallenges(); 
            }

        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            Journal.Open();
            if (GameManager.Instance.Paragon.Level >= 3)
            {
                Journal.OpenTrials();
            }

        }

        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            // Flips the counter based on its current visibility in the hierarchy.
            FpsCounter.SetActive(!FpsCounter.activeInHierarchy);
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            GameManager.Instance.UpgradeManager.BuyAll();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S))
        {
            GameManager.Instance.StatsWindow.Open();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.A))
        {
            GameManager.Instance.AchievManager.Window.Open();
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // This is the last block, so returning early skips nothing else.
            if (block_save)
                return;

            GameManager.Instance.Save();
            block_save = true;
            // Example: a save at 0 s blocks repeat saves until the coroutine clears the flag after
            // 10 s of scaled time.
            StartCoroutine(wait(10, () => block_save = false));
        }
    }

    public void OpenUpgrades()
    {
        Statistics.canvas.Off();
        RebornWindow.canvas.Off();
        Achievements.canvas.Off();
        // Zero offsets put the window's edges on its anchors, undoing any earlier offset.
        Upgrades._transform.offsetMax = Upgrades._transform.offsetMin = Vector2.zero;
        Upgrades.canvas.On();
        statistic.Active = false;
        Reborn.WindowActive = false;
    }

    public void OpenStatistic()
    {
        Upgrades.canvas.Off();
        RebornWindow.canvas.Off();
        Achievements.canvas.Off();
        Statistics._transform.offsetMax = Statistics._transform.offsetMin = Vector2.zero;
        Statistics.canvas.On();
        statistic.Active = true;
        Reborn.WindowActive = false;
    }

    public void OpenRebornWindow()
    {
        Upgrades.canvas.Off();
        Statistics.canvas.Off();
        Achievements.canvas.Off();
        RebornWindow._transform.offsetMax = RebornWindow._transform.offsetMin = Vector2.zero;
        RebornWindow.canvas.On();
        statistic.Active = false;
        Reborn.WindowActive = true;
    }

    public void OpenAchievements()
    {
        Upgrades.canvas.Off();
        Statistics.canvas.Off();
        RebornWindow.canvas.Off();
        Achievements._transform.offsetMax = Achievements._transform.offsetMin = Vector2.zero;
        Achievements.canvas.On();
        // Only the achievements window also switches on its sorting object here.
        Achievements.sorting.On();
        statistic.Active = false;
        Reborn.WindowActive = false;
    }

    private IEnumerator wait(float t, System.Action action)
    {
        yield return new WaitForSeconds(t);
        action();
    }
}
