/*
 * Tracks which autocast selection mode, careless or careful, is active in the spell selection
 * panel. The mode is set in two ways: holding Shift or Alt forces it every frame in Update, and
 * the buttons call EnableCareless or EnableCareful to toggle it and show a matching tip. Update
 * also keeps each button's fade image on unless that button's mode is active. HideTip empties and
 * hides the shared tip panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AutocastModes : MonoBehaviour
{
  
    public TextMeshProUGUI Tip;

    public Image CarelessFade;
    public Image CarefulFade;

    public enum Mode { none, careless, careful }

    public Mode mode;
    /// <summary>
    /// Holds the mode forced by a held key. It is none while no modifier is held, which lets a mode
    /// chosen by button stay in place.
    /// </summary>
    private Mode key_mode;

    void Update()
    {
        // Shift is checked first, so holding Shift and Alt together selects careless.
        if(Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            key_mode = Mode.careless;
        }
        else if(Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
        {
            key_mode = Mode.careful;
        } else if(key_mode != Mode.none)
        {
            // Runs only on the frame a held key is released. It clears mode as well, so a mode
            // chosen earlier by button is also dropped after any key hold.
            mode = key_mode = Mode.none;
        }

        if(key_mode != Mode.none)
        {
            mode = key_mode;
        }

        // A fade stays on unless its own mode is active, which marks the active button.
        CarefulFade.enabled = mode != Mode.careful;

        CarelessFade.enabled = mode != Mode.careless;
    }

    /// <summary>
    /// Toggles the mode: clicking while careless returns to none, and clicking from none or careful
    /// switches to careless. The tip then reflects the new state.
    /// </summary>
    public void EnableCareless()
    {
        if(mode == Mode.careless)
        {
            mode = Mode.none;
        } else
        {
            mode = Mode.careless;
        }

        ShowCarelessTip();
    }

    public void EnableCareful()
    {
        if (mode == Mode.careful)
        {
            mode = Mode.none;
        }
        else
        {
            mode = Mode.careful;
        }
        ShowCarefulTip();
    }

    public void ShowCarefulTip()
    {
        if (mode == Mode.careful) // was enabled
        {
            Tip.text =
                "Enable 'Careful' autocast selection mode. " +
                "\n " +
                "\nClick the spells to enable/disable Careful autocasting for them. " +
                "\n " +
                "\nSelected the spells will be cast once they accumulate " +
                "maximum amount of charges available. " +
                "\n " +
                "\nTo disable, release Alt or click this button again.";
        }
        else
        {
            Tip.text =
                "Disable 'Careful' autocast selection mode. " +
                "\n " +
                "\nSelected the spells will be cast once they accumulate " +
                "maximum amount of charges available. " +
                "\n " +
                "\nTo enable, hold Alt or click this button.";
        }
        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void ShowCarelessTip()
    {
        if (mode == Mode.careless) // was enabled
        {
            Tip.text =
                "Enable 'Reckless' autocast selection mode. " +
                "\n " +
                "\nClick the spells to enable/disable Reckless autocasting for them. " +
                "\n " +
                "\nSelected spells will be cast once they accumulate at least one charge. " +
                "\n " +
                "\nTo disable, release Shift or click this button again.";
        }
        else
        {
            Tip.text =
                "Disable 'Reckless' autocast mode. " +
                "\n " +
                "\nSelected the spells will be cast once they accumulate at least one charge. " +
                "\n " +
                "\nTo enable, hold Shift or click this button.";
        }

        Tip.transform.parent.gameObject.SetActive(true);
    }

    public void HideTip()
    {
        Tip.text = string.Empty;
        Tip.transform.parent.gameObject.SetActive(false);
    }
}
