/*
 * Animates the VIP tier icon and updates the tip's tier. A tier change empties the current icon
 * while filling the next one. When there is no next sprite, the icon drains and the object
 * deactivates.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MarketVipProgress : MonoBehaviour {
    public Image current, next;
    public ShopTipVIP tip;
    public VipGoodTier1 Vip;

    public bool right;

    public void SetState()
    {
        current.enabled = current.sprite != null;
        next.enabled = false;
        current.fillAmount = 1;
        next.fillAmount = 1;
        gameObject.SetActive(true);
    }

    public void Change(bool anim = true)
    {
        // The right-hand icon previews the next tier, the left-hand one the current tier.
        if (right)
            tip.Tier = GameManager.Instance.Shop.VipTier + 1;
        else
            tip.Tier = GameManager.Instance.Shop.VipTier;
        if (!anim)
        {
            SetState();
            return;
        }
        if (current.sprite != null)
        {
            if (next.sprite == null)
            {
                StartCoroutine(changeLast(0.75f));
            }
            else
            {
                StartCoroutine(change(0.75f));
            }
        }
        else
        {
            current.enabled = false;
            next.enabled = false;
        }
    }

    /// <summary>
    /// Over 0.75 seconds the two fills cross. At 0.3 seconds, current reads 0.6 and next reads 0.4.
    /// Afterwards, current takes the next sprite.
    /// </summary>
    System.Collections.IEnumerator change(float time) {
        current.enabled = true;
        next.enabled = true;
        float elapsed = 0;
        next.fillAmount = 0;
        next.enabled = true;
        while(elapsed < time)
        {
            current.fillAmount = 1 - elapsed / time;
            next.fillAmount = elapsed / time;
            yield return null;
            // Time is added after the yield, so the first frame still shows the starting fills.
            elapsed += Time.deltaTime;
        }
        current.sprite = next.sprite;
        next.enabled = false;
        current.fillAmount = 1;

    }

    System.Collections.IEnumerator changeLast(float time) {

        next.enabled = false;
        float elapsed = 0;
        while(elapsed < time)
        {
            current.fillAmount = 1 - elapsed / time;
            yield return null;
            elapsed += Time.deltaTime;
        }
        current.enabled = false;
        gameObject.SetActive(false);
    }
}
