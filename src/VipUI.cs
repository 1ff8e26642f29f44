/*
 * Shows the current VIP good's icon and tooltip, and calls that good's Update every frame while
 * this object is active.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class VipUI : MonoBehaviour {
    public VipGoodTier1 target;
    public Image Icon;
    public Sprite[] icons;

    public TextMeshProUGUI Tip;

    void Update()
    {
        target.Update();
    }

    public void SetTarget(VipGoodTier1 v)
    {
        if (v != null)
        {
            target = v;
            // Icons are indexed by tier minus one, so tier 1 uses icons[0]; a null argument only
            // hides the panel.
            Icon.sprite = icons[GameManager.Instance.Shop.VipTier - 1];
            update_tip();

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void ShowTip()
    {
        Tip.text = update_tip();
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        Tip.transform.parent.gameObject.SetActive(false);
    }

    public string update_tip()
    {
        return target.GetDescription(false);
    }
}
