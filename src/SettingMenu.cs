/*
 * The settings menu: a toggle for each player option of Settings, and the change log. The choices
 * are kept in PlayerPrefs: Awake reads them back into Settings, and a toggle the player flips is
 * copied into Settings and saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMenu : MonoBehaviour
{
    public Toggle Sound, FlyingText, Quotes, Particles, ColoredTips, AutoClose, VIP3Autoclick;
    public GameObject ChangeLog;

    void Awake()
    {
        Settings.SoundOn = load("Sound", Settings.SoundOn);
        Settings.FlyingText = load("FlyingText", Settings.FlyingText);
        Settings.Quotes = load("Quotes", Settings.Quotes);
        Settings.Particles = load("Particles", Settings.Particles);
        Settings.ColoredTips = load("ColoredTips", Settings.ColoredTips);
        Settings.AutoClose = load("AutoClose", Settings.AutoClose);
        Settings.VIP3Autoclick = load("VIP3Autoclick", Settings.VIP3Autoclick);
        Sound.onValueChanged.AddListener(x => Settings.SoundOn = keep("Sound", x));
        FlyingText.onValueChanged.AddListener(x => Settings.FlyingText = keep("FlyingText", x));
        Quotes.onValueChanged.AddListener(x => Settings.Quotes = keep("Quotes", x));
        Particles.onValueChanged.AddListener(x => Settings.Particles = keep("Particles", x));
        ColoredTips.onValueChanged.AddListener(x => Settings.ColoredTips = keep("ColoredTips", x));
        AutoClose.onValueChanged.AddListener(x => Settings.AutoClose = keep("AutoClose", x));
        VIP3Autoclick.onValueChanged.AddListener(x => Settings.VIP3Autoclick = keep("VIP3Autoclick", x));
    }

    public void Open()
    {
        Sound.isOn = Settings.SoundOn;
        FlyingText.isOn = Settings.FlyingText;
        Quotes.isOn = Settings.Quotes;
        Particles.isOn = Settings.Particles;
        ColoredTips.isOn = Settings.ColoredTips;
        AutoClose.isOn = Settings.AutoClose;
        VIP3Autoclick.isOn = Settings.VIP3Autoclick;
        ChangeLog.SetActive(false);
        gameObject.SetActive(true);
    }

    public void OpenChangeLog()
    {
        ChangeLog.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private static bool load(string key, bool value)
    {
        return PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
    }

    /// <summary>Saves the toggle's new state, and gives it.</summary>
    private static bool keep(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        return value;
    }
}
