/*
 * Drives the market screen. On enable it gates purchase buttons by paragon unlocks, shows
 * remaining uses, and redraws the VIP progress display and the special-pack area. ChangeOrbStates
 * draws VIP progress from the shop manager's tier 0–5; with animation it starts changeFiller,
 * which replays the last step of the bar and then calls ChangeOrbStates again without animation to
 * settle the final state. UpgradeVip buys the next tier or, when rubies are short, opens the Real
 * panel instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Визуализация магазина
/// </summary>
public class MarketVisual : MonoBehaviour
{
    public Image VipProgressFiller;
    public MarketOrb Vip1Orb;
    public MarketOrb Vip2Orb;
    public MarketOrb Vip3Orb;
    public MarketOrb Vip4Orb;
    public MarketOrb Vip5Orb;

    public List<Button> P1Buttons;//кнопки первого панеля
    public Button[] P8Button;//кнопки восьмого панеля
    public Button P22Button;

    public GameObject AdvancedPackBlock;
    public GameObject MasterPackBlock;

    public GameObject[] RealPacks;
    /// <summary>
    /// One flag per special pack: 0 keeps the matching RealPacks entry shown and any other value
    /// hides it; TurnOffSpecial writes 1.
    /// </summary>
    public int[] RPacks;

    public MarketVipProgress Left;
    public MarketVipProgress Right;
    public TextMeshProUGUI VipLavel;

    public GameObject UpgradeButton;

    public Sprite VIP0;
    public Sprite VIP1;
    public Sprite VIP2;
    public Sprite VIP3;
    public Sprite VIP4;
    public Sprite VIP5;

    public Toggle EnableAutoclickVIP3;

    public Animator Real;
    public Animator Special;

    public GameObject block;

    public TextMeshProUGUI Warp1Uses;
    public TextMeshProUGUI Warp2Uses;
    public TextMeshProUGUI Warp3Uses;
    public TextMeshProUGUI GMUses;

    public MarketDiscountLabel discoutLabel;

    /// <summary>
    /// Shop manager, fetched from GameManager on the first enable and reused afterwards.
    /// </summary>
    GoodsManager manager;

    void OnEnable()
    {
        if (manager == null)
        {
            manager = GameManager.Instance.Shop;
        }

        // Each visit starts with the Real panel closed and the orbs drawn without animation.
        CloseReal();

        ChangeOrbStates(false);

        foreach(Button b in P1Buttons)
        {
            b.interactable = GameManager.Instance.Paragon.AttributesIsAvailable;
        }

        AdvancedPackBlock.SetActive(!GameManager.Instance.Paragon.AttributesIsAvailable);

        for(int i = 0; i < P8Button.Length; i++)
        {
            P8Button[i].interactable = GameManager.Instance.Paragon.ItemsIsAvailable;
        }
        P22Button.interactable = GameManager.Instance.Paragon.EnchantingIsAvailable;

        MasterPackBlock.SetActive(!GameManager.Instance.Paragon.ItemsIsAvailable);

        EnableAutoclickVIP3.isOn = Settings.VIP3Autoclick;

        // Remaining uses for each warp and for GetMysts, read once per enable.
        Warp1Uses.text = "Use (" + manager.Warps[0] + " left)";
        Warp2Uses.text = "Use (" + manager.Warps[1] + " left)";
        Warp3Uses.text = "Use (" + manager.Warps[2] + " left)";

        GMUses.text = "Use (" + manager.GetMysts + " left)";

        CheckActiveSpecial();

        // The discount label shows only while the manager has a current discount.
        discoutLabel.gameObject.SetActive(manager.discounts.current != null);
    }

    public void OpenReal()
    {
        // CheckActiveSpecial runs first, so the Special animator is driven only when at least one
        // pack is still shown.
        CheckActiveSpecial();
        Real.SetBool("active", true);
        if (Special.gameObject.activeSelf)
        {
            Special.SetBool("active", true);
        }
        // block is shown together with the panel and hidden again in CloseReal.
        block.SetActive(true);
    }

    public void CloseReal()
    {
        Real.SetBool("active", false);
        if (Special.gameObject.activeSelf)
        {
            Special.SetBool("active", false);
        }
        block.SetActive(false);
    }

    public void UpgradeVip()
    {
        // When rubies are short, the Real panel opens instead of a purchase; the cost comes from
        // getCostNextVip.
        int cost = getCostNextVip();
        if (GameManager.Instance.Rubies.ValueInt < cost)
        {
            OpenReal();
            return;
        }
        
        manager.BuyVip(manager.VipTier + 1);
    }

    /// <summary>
    /// Переключение состояний сфер прогресса
    /// </summary>
    public void ChangeOrbStates(bool anim = true)
    {
        // Each tier sets the left display to current→next tier and the right to next→the one
        // after. It attaches the matching Vip goods, lights one orb per owned tier and fills the
        // bar 0.2 per tier, so tier 3 lights orbs 1–3 and fills 0.6. At tier 5 the right display
        // is hidden; any other value leaves the display unchanged.
        switch (manager.VipTier)
        {
            case 0:
                Left.current.sprite = VIP0;
                Left.next.sprite = VIP1;
                Right.current.sprite = VIP1;
                Right.next.sprite = VIP2;

                Left.Change(anim);
                Right.Change(anim);

                Left.Vip = null;
                Right.Vip = manager.Vip1;
                Vip1Orb.Off();
                Vip2Orb.Off();
                Vip3Orb.Off();
                Vip4Orb.Off();
                Vip5Orb.Off();

                VipProgressFiller.fillAmount = 0f;
                break;
            case 1:
                Left.current.sprite = VIP1;
                Left.next.sprite = VIP2;
                Right.current.sprite = VIP2;
                Right.next.sprite = VIP3;

                Left.Change(anim);
                Right.Change(anim);

                Left.Vip = manager.Vip1;
                Right.Vip = manager.Vip2;
                Vip1Orb.On();
                Vip2Orb.Off();
                Vip3Orb.Off();
                Vip4Orb.Off();
                Vip5Orb.Off();

                VipProgressFiller.fillAmount = 0.2f;
                break;
            case 2:
                Left.current.sprite = VIP2;
                Left.next.sprite = VIP3;
                Right.current.sprite = VIP3;
                Right.next.sprite = VIP4;

                Left.Change(anim);
                Right.Change(anim);

                Left.Vip = manager.Vip2;
                Right.Vip = manager.Vip3;
                Vip1Orb.On();
                Vip2Orb.On();
                Vip3Orb.Off();
                Vip4Orb.Off();
                Vip5Orb.Off();

                VipProgressFiller.fillAmount = 0.4f;
                break;
            case 3:
                Left.current.sprite = VIP3;
                Left.next.sprite = VIP4;
                Right.current.sprite = VIP4;
                Right.next.sprite = VIP5;

                Left.Change(anim);
                Right.Change(anim);

                Left.Vip = manager.Vip3;
                Right.Vip = manager.Vip4;
                Vip1Orb.On();
                Vip2Orb.On();
                Vip3Orb.On();
                Vip4Orb.Off();
                Vip5Orb.Off();

                VipProgressFiller.fillAmount = 0.6f;
                break;
            case 4:
                Left.current.sprite = VIP4;
                Left.next.sprite = VIP5;
                Right.current.sprite = VIP5;
                Right.next.sprite = null;

                Left.Change(anim);
                Right.Change(anim);

                Left.Vip = manager.Vip4;
                Right.Vip = manager.Vip5;
                Vip1Orb.On();
                Vip2Orb.On();
                Vip3Orb.On();
                Vip4Orb.On();
                Vip5Orb.Off();

                VipProgressFiller.fillAmount = 0.8f;
                break;
            case 5:
                Left.current.sprite = VIP5;
                Left.next.sprite = null;
                Right.gameObject.SetActive(false);

                Left.Change(anim);

                Left.Vip = manager.Vip5;
                Vip1Orb.On();
                Vip2Orb.On();
                Vip3Orb.On();
                Vip4Orb.On();
                Vip5Orb.On();

                VipProgressFiller.fillAmount = 1f;
                break;
            default:
                break;
        }

        // The coroutine ends by calling this method with anim false, which sets the exact fill and
        // starts no further coroutine.
        if(anim) StartCoroutine(changeFiller());

        checkButton();

        // The VIP3 autoclick toggle shows only from tier 3 upward.
        EnableAutoclickVIP3.gameObject.SetActive(manager.VipTier >= 3);

        // At tier 5 the label shows cost 0, while checkButton hides the upgrade button.
        VipLavel.text = "<sprite=0> " + getCostNextVip();
    }

    public void ChangeEnableACVIP3()
    {
        Settings.VIP3Autoclick = EnableAutoclickVIP3.isOn;
    }

    public void checkButton()
    {
        UpgradeButton.SetActive(manager.VipTier < 5);
    }

    /// <summary>
    /// Returns the price of the tier above the current one, or 0 at tier 5 or any value outside
    /// 0–4.
    /// </summary>
    int getCostNextVip()
    {
        int value = 0;
        switch (manager.VipTier)
        {
            case 0:
                value = manager.Vip1.Cost;
                break;
            case 1:
                value = manager.Vip2.Cost;
                break;
            case 2:
                value = manager.Vip3.Cost;
                break;
            case 3:
                value = manager.Vip4.Cost;
                break;
            case 4:
                value = manager.Vip5.Cost;
                break;
            default:
                break;
        }
        return value;
    }

    IEnumerator changeFiller()
    {
        float elapsed = 0f;
        // Climbs from the tier before to the new one.
        VipProgressFiller.fillAmount -= 0.2f;
        // Adds deltaTime/4 per frame for about 0.75 s, roughly 0.19, so from tier 2 the bar goes
        // 0.4 → 0.2 → about 0.39 before the final call sets 0.4.
        while(elapsed < 0.75f)
        {
            VipProgressFiller.fillAmount += Time.deltaTime / 4f;
            yield return null;
            elapsed += Time.deltaTime;
        }
        ChangeOrbStates(false);
    }

    /// <summary>
    /// Tier 0 gets a fixed "Base." text; tiers outside 0–5 give an empty string.
    /// </summary>
    public string GetVipDescription(int tier)
    {
        string value = string.Empty;
        switch (tier)
        {
            case 0:
                value = "<b>Base.</b>";
                break;
            case 1:
                value = manager.Vip1.GetDescription(true);
                break;
            case 2:
                value = manager.Vip2.GetDescription(true);
                break;
            case 3:
                value = manager.Vip3.GetDescription(true);
                break;
            case 4:
                value = manager.Vip4.GetDescription(true);
                break;
            case 5:
                value = manager.Vip5.GetDescription(true);
                break;
            default:
                break;
        }

        return value;
    }

    public void TurnOffSpecial(int i)
    {
        RPacks[i] = 1;
        CheckActiveSpecial();
    }

    void CheckActiveSpecial()
    {
        // An RPacks array shorter than three is replaced by three zeros, which shows every pack.
        if(RPacks.Length < 3)
        {
            RPacks = new int[3];
        }

        for(int i = 0; i < RPacks.Length; i++)
        {
            RealPacks[i].SetActive(RPacks[i] == 0);
        }
        // Special is shown when at least one pack is active; the loop stops at the first active
        // pack.
        bool enable = false;

        for(int i = 0; i < RealPacks.Length; i++)
        {
            enable = RealPacks[i].activeSelf;
            if (enable) break;
        }

        Special.gameObject.SetActive(enable);
    }

    public void BlockInput()
    {
        // Sets the global input-blocking setting; UnblockInput clears it again.
        Settings.BlockInput = true;
    }

    public void UnblockInput()
    {
        Settings.BlockInput = false;
    }
}
