/*
 * Drives one side of a two-sided trade panel in which both frames read and write the shared amount
 * on the TradeWindow. The main frame is the paying side and shows amount times rate; the other
 * frame shows the plain amount received. Resource cycling keeps the two frames on different keys
 * within 1 to 4, and every change refreshes both labels. The labels read stock from manager, which
 * TradeWindow.Open assigns before it activates the window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TradeFrame : MonoBehaviour
{
    /// <summary>
    /// Units of the main frame's resource paid per unit received; TradeWindow.Init shares one
    /// instance with both frames.
    /// </summary>
    public VariableInt tradeRate;
    public TradeWindow window;

    public CraftResource key;
    public Button UpResource;
    public Button DownResource;
    public Button UpAmount;
    public Button DownAmount;
    public Image resourceIcon;
    public TextMeshProUGUI label;
    public TradeFrame anotherFrame;
    /// <summary>
    /// When true, this frame's resource pays: its label shows the cost, and it sets whether the
    /// accept button is enabled.
    /// </summary>
    public bool main = false;

    [HideInInspector]
    public CraftManager manager;

    void OnEnable()
    {
        UpdateLabel();
        // OnChangeKey sets the icon and, on the main frame, pushes the other frame off a clashing
        // key.
        OnChangeKey();
    }

    public void ChangeResourceUp()
    {
        // Wraps past the last key, e.g. 4 becomes 5, then 1.
        int i = (int)key + 1;
        if (i > 4) 
            i = 1;
        key = (CraftResource)i;
        // The non-main frame skips the key held by the main frame by stepping once more, e.g. main
        // on 2 and this on 1: up gives 2, which clashes, so it becomes 3.
        if (anotherFrame.key == key && !main)
        {
            ChangeResourceUp();
            return;
        }
        OnChangeKey();
    }

    public void ChangeResourceDown()
    {
        int i = (int)key - 1;
        if (i < 1)
            i = 4;
        key = (CraftResource)i;
        if (anotherFrame.key == key && !main)
        {
            ChangeResourceDown();
            return;
        }
        OnChangeKey();
    }

    void OnChangeKey()
    {
        // Keys start at 1, so key 1 uses icons[0].
        resourceIcon.sprite = window.icons[(int)key - 1];
        UpdateLabel();

        // If the main frame lands on the other frame's key, the other frame steps down, and its
        // own OnChangeKey refreshes both labels.
        if (anotherFrame.key == key && main)
            anotherFrame.ChangeResourceDown();
        else
            anotherFrame.UpdateLabel();
    }

    public void ChangeAmountUp()
    {
        // Shift+Ctrl sets the amount to what the paying stock affords, using integer division,
        // e.g. stock 10 and rate 3 give 3, and stock below rate gives 0.
        if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
        {
            int count;
            // The paying stock is always the main frame's resource, whichever frame was clicked.
            if (main)
                count = manager.map[key].ValueInt / tradeRate.ValueInt;
            else
                count = manager.map[anotherFrame.key].ValueInt / tradeRate.ValueInt;

            window.amount = count;
        }
        else if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            int count = 0;
            if (main)
                count = manager.map[key].ValueInt;
            else
                count = manager.map[anotherFrame.key].ValueInt;

            // Shift adds 100 but stops at the raw stock count, e.g. amount 5 with stock 50 adds
            // 45, giving 50.
            if (window.amount + 100 > count)
                count = count - window.amount;
            else
                count = 100;

            window.amount += count;
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            int count = 0;
            if (main)
                count = manager.map[key].ValueInt;
            else
                count = manager.map[anotherFrame.key].ValueInt;

            // Ctrl uses the same rule with a step of 10.
            if (window.amount + 10 > count)
                count = count - window.amount;
            else
                count = 10;

            window.amount += count;
        }
        else if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            int count = 0;
            if (main)
                count = manager.map[key].ValueInt;
            else
                count = manager.map[anotherFrame.key].ValueInt;

            // Alt uses the same rule with a step of 1000.
            if (window.amount + 1000 > count)
                count = count - window.amount;
            else
                count = 1000;

            window.amount += count;
        }
        else
            window.amount++;
        // Both frames display the shared amount, so both refresh.
        UpdateLabel();
        anotherFrame.UpdateLabel();
    }

    public void ChangeAmountDown()
    {
        if ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)))
        {
            // Shift+Ctrl resets to the minimum of 1.
            window.amount = 1;
        }
        else if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            // A step that would go below 1 lands on 1 instead, e.g. 150 gives 50 but 80 gives 1;
            // Ctrl and Alt below do the same with 10 and 1000.
            if (window.amount <= 100)
                window.amount = 1;
            else
                window.amount -= 100;
        }
        else if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
        {
            if (window.amount <= 10)
                window.amount = 1;
            else
                window.amount -= 10;
        }
        else if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            if (window.amount <= 1000)
                window.amount = 1;
            else
                window.amount -= 1000;
        }
        else
            window.amount--;
        UpdateLabel();
        anotherFrame.UpdateLabel();
    }

    public void UpdateLabel()
    {
        CraftResource res = key;
        if (main)
        {
            label.text = (window.amount * tradeRate.ValueInt).ToString();
            // Accept is enabled only when the main stock covers the full cost.
            window.AcceptButton.interactable = manager.map[res].ValueInt >= window.amount * tradeRate.ValueInt;
        }
        else
        {
            label.text = window.amount.ToString();
            // The non-main frame limits its Up button by the main frame's stock.
            res = anotherFrame.key;
        }
        // The amount never steps below 1 through this button.
        DownAmount.interactable = window.amount > 1;
        // Up stays enabled only if one more unit is affordable, e.g. rate 3, amount 2 and stock 9
        // give 9 >= 9, so it is enabled.
        UpAmount.interactable = manager.map[res].ValueInt >= (window.amount + 1) * tradeRate.ValueInt;
    }
}
