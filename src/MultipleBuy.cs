/*
 * Chooses how many items each purchase buys and stores the choice in GameManager.Instance.BuyPack.
 * Clicks cycle the amount or open a selector. Holding Shift, Ctrl or both switches temporarily to
 * x25, x10 or Max, and the previous amount returns once every modifier is released. The buy-all
 * arrows are refreshed on paragon level changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class MultipleBuy : MonoBehaviour, IPointerClickHandler {

    public TextMeshProUGUI label;
    public GameObject Select;
    public GameObject LeftBA;
    public GameObject RightBA;

    /// <summary>
    /// cached is true while a modifier override is active; prev then holds the amount to restore.
    /// </summary>
    private bool cached = false;
    private BuyCount prev = BuyCount.x1;

    public BuyCount current = BuyCount.x1;


    private void Start()
    {
        SetState(GameManager.Instance.BuyPack);
        CheckBuyAll();
        GameManager.Instance.Paragon.onChangeLVL += CheckBuyAll;
    }

    public void SetState(int i)
    {
        change((BuyCount)i);
    }

    public void CheckBuyAll()
    {
        // Shown when the paragon unlocks buy-all or the shop VIP tier is at least 5.
        LeftBA.gameObject.SetActive(GameManager.Instance.Paragon.BuyAllIsAvailable || GameManager.Instance.Shop.VipTier >= 5);
        RightBA.gameObject.SetActive(GameManager.Instance.Paragon.BuyAllIsAvailable || GameManager.Instance.Shop.VipTier >= 5);
    }

    public void Update()
    {
        // Shift with Ctrl selects Max, Shift alone selects x25, and Ctrl alone selects x10. change
        // runs only when the amount differs, so holding a key does not rewrite the label every
        // frame.
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                cacheKey();
                if (current != BuyCount.Max)
                    change(BuyCount.Max);
            }
            else
            {
                cacheKey();
                if (current != BuyCount.x25)
                    change(BuyCount.x25);
            }
        }
        else
               if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            cacheKey();
            if (current != BuyCount.x10)
                change(BuyCount.x10);
        }

        // Example: with x100 selected, holding Shift gives x25 and caches x100. Adding Ctrl gives
        // Max, and releasing both restores x100. A click made during the hold is overwritten by
        // this restore.
        if (cached && !Input.GetKey(KeyCode.LeftShift)
            && !Input.GetKey(KeyCode.RightShift)
            && !Input.GetKey(KeyCode.LeftControl)
            && !Input.GetKey(KeyCode.RightControl))
        {
            change(prev);
            cached = false;
        }
    }

    private void cacheKey()
    {
        if (!cached)
        {
            // Only the first override frame records prev, so moving between overrides keeps the
            // original amount.
            prev = current;
            cached = true;
        }
    }

    private void change(BuyCount new_state)
    {
        current = new_state;

        // Numeric amounts show the enum's integer value; Max shows its name.
        if (current != BuyCount.Max)
            label.text = ((int)current).ToString();
        else
            label.text = current.ToString();

        // Every change, temporary ones included, is written straight to the game manager.
        GameManager.Instance.BuyPack = (int)current;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            select_next();
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            // A right click toggles the selector panel, whose buttons call SelectClick.
            Select.gameObject.SetActive(!Select.gameObject.activeInHierarchy);
        }
    }

    public void SelectClick(int n)
    {
        Select.SetActive(false);
        change((BuyCount)n);
    }

    private void select_next()
    {
        // The cycle order is x1, x25, x100, Max and back to x1. x10 moves to x25 and x1000 moves
        // to Max, so clicking never lands on either of them.
        if (current == BuyCount.x1)
        {
            change(BuyCount.x25);
        }
        else if (current == BuyCount.x10)
        {
            change(BuyCount.x25);
        }
        else if (current == BuyCount.x25)
        {
            change(BuyCount.x100);
        }
        else if (current == BuyCount.x100)
        {
            change(BuyCount.Max);
        }
        else if (current == BuyCount.x1000)
        {
            change(BuyCount.Max);
        }
        else if (current == BuyCount.Max)
        {
            change(BuyCount.x1);
        }
    }
}
