/*
 * Shows an enlarged view of one portrait with name, lore and either a choose button, a price with
 * an unlock button, or a challenge notice. Open puts a copy of the portrait's frame under Content,
 * so the gallery tile keeps its own; opening the same portrait again reuses that copy and only
 * rechecks lock state. Unlock buys through the portrait and then chooses it, and Choose activates
 * it for the hero key given to Open and hides the view.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GalleryPreview : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public Transform Content;

    public GameObject UnlockObj;
    public GameObject ChooseObj;
    public TextMeshProUGUI Cost;
    public TextMeshProUGUI ForChallenge;

    public TextMeshProUGUI Lore;

    public HeroPortrait Portrait;
    public GameObject Frame;

    private HeroesNames Key;

    public void Open(HeroPortrait portrait, HeroesNames key)
    {
        Key = key;
        if (Portrait != null && Portrait.GetHashCode() == portrait.GetHashCode())
        {
            gameObject.SetActive(true);
            RecheckUnlock();
            return;
        }
        if (Frame != null) Destroy(Frame);
        Frame = Instantiate(portrait.Frame, Content);
        Frame.transform.SetAsFirstSibling();
        Frame.transform.localPosition = Vector3.zero;
        Frame.transform.localScale = Vector3.one;
        Name.text = portrait.Name;
        Lore.text = portrait.Lore;
        Portrait = portrait;
        RecheckUnlock();
        // Scale is raised to 4 after the reset to one above, so the copy shows enlarged.
        Frame.transform.localScale = Vector3.one * 4;
        gameObject.SetActive(true);
    }

    private void RecheckUnlock()
    {
        if (Portrait.Unlocked)
        {
            UnlockObj.SetActive(false);
            ChooseObj.SetActive(true);
            ForChallenge.gameObject.SetActive(false);
            return;
        }
        // Free here means buyable with coins; a locked portrait that isn't free can't be bought,
        // so only the challenge text shows.
        if (Portrait.Free)
        {
            Cost.text = Portrait.Cost.ToString();
            UnlockObj.SetActive(true);
            ForChallenge.gameObject.SetActive(false);
        }
        else
        {
            ForChallenge.gameObject.SetActive(true);
            UnlockObj.SetActive(false);
        }
        ChooseObj.SetActive(false);
    }

    public void Unlock()
    {
        if (Portrait == null) return;
        if (Portrait.Buy())
        {
            // Logs a custom analytics event named skin whose parameter is the key name followed by
            // the ID.
            Analytics.CustomEvent("skin", new Dictionary<string, object> { { Portrait.Key.ToString() + Portrait.ID, 1 } });
            GameManager.Instance.Gallery.Unlock(Portrait.Key, Portrait.ID);
            Choose();
        }
    }

    public void Choose()
    {
        var id = Portrait.ID;
        // Uses the same encoding as GalleryFrame.Activate: a portrait from another key is stored
        // as key*10 + ID.
        if (Portrait.Key != Key) id += (int)Portrait.Key * 10;
        GameManager.Instance.Gallery.Activate(Key, id);
        gameObject.SetActive(false);
    }
}
