/*
 * The settings menu: a toggle for each player option of Settings, and the change log. The choices
 * are kept in PlayerPrefs: Awake reads them back into Settings, and while the menu is open a
 * toggle the player flips is copied into Settings and saved.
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

    void Update()
    {
        Settings.SoundOn = keep("Sound", Sound);
        Settings.FlyingText = keep("FlyingText", FlyingText);
        Settings.Quotes = keep("Quotes", Quotes);
        Settings.Particles = keep("Particles", Particles);
        Settings.ColoredTips = keep("ColoredTips", ColoredTips);
        Settings.AutoClose = keep("AutoClose", AutoClose);
        Settings.VIP3Autoclick = keep("VIP3Autoclick", VIP3Autoclick);
    }

    private static bool load(string key, bool value)
    {
        return PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
    }

    /// <summary>Saves the toggle's state when it differs from the kept one, and gives it.</summary>
    private static bool keep(string key, Toggle toggle)
    {
        int value = toggle.isOn ? 1 : 0;
        if (PlayerPrefs.GetInt(key, -1) != value) PlayerPrefs.SetInt(key, value);
        return toggle.isOn;
    }
}
