/*
 * Opens three community links and grants one ruby the first time each is opened, then hides that
 * button. The used flags are saved and restored as a list of 1s and 0s.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Collections.Generic;

public class Links : MonoBehaviour
{
    public static string
        twitter = "https://twitter.com/ExampleStudio",
        wiki = "http://idle-wizard.wikia.com/wiki/Idle_Wizard_Wiki",
        discord = "https://discord.gg/exampleinvite";
    public bool twUsed, wiUsed, dcUsed;
    public GameObject tw, wi, dc;

    /// <summary>
    /// Call this when the panel is shown, so each button's visibility matches its loaded flag.
    /// </summary>
    public void Open()
    {
        tw.SetActive(!twUsed);
        wi.SetActive(!wiUsed);
        dc.SetActive(!dcUsed);
    }

    public void OpenTwitter()
    {
        // The link opens on every click; only the reward and the hiding happen once.
        OpenLink(twitter);

        if (!twUsed)
        {
            twUsed = true;
            tw.SetActive(false);
            GameManager.Instance.Rubies.Change(1);
        }
    }

    public void OpenWiki()
    {
        OpenLink(wiki);

        if (!wiUsed)
        {
            wiUsed = true;
            wi.SetActive(false);
            GameManager.Instance.Rubies.Change(1);
        }
    }

    public void OpenDiscord()
    {
        OpenLink(discord);

        if (!dcUsed)
        {
            dcUsed = true;
            dc.SetActive(false);
            GameManager.Instance.Rubies.Change(1);
        }
    }

    void OpenLink(string url)
    {
        Application.OpenURL(url);
    }

    void OpenLinkJSPlugin(string url)
    {
        openWindow(url);
    }

    [DllImport("__Internal")]
    private static extern void openWindow(string url);

    #region Save - Load

    public List<int> Save()
    {
        var list = new List<int>(3);
        list.Add(twUsed ? 1 : 0);
        list.Add(wiUsed ? 1 : 0);
        list.Add(dcUsed ? 1 : 0);
        return list;
    }

    public void Load(List<int> list)
    {
        // No saved data means no rewards have been claimed yet.
        if (list == null)
        {
            twUsed = wiUsed = dcUsed = false;
            return;
        }
        // A short list is padded with 0 in place, so missing entries load as unused; any value
        // other than 1 also counts as unused.
        while (list.Count < 3)
        {
            list.Add(0);
        }
        twUsed = list[0] == 1;
        wiUsed = list[1] == 1;
        dcUsed = list[2] == 1;
    }

    #endregion
}
