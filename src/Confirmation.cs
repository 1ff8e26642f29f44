/*
 * A yes/no dialog that stores the callbacks for its buttons and an optional checkbox action. On
 * accept the dialog hides, runs the checkbox action if it is ticked, and then runs the accept
 * action. On decline or close it hides, runs the decline action and forgets both handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Confirmation : MonoBehaviour
{
    public Text message;
    public Toggle option;
    public Text option_label;

    public System.Action OnAccept;
    public System.Action OnOption;
    public System.Action OnDecline;

    public void Open(string text, System.Action action)
    {
        message.text = text;
        OnAccept = action;
        OnOption = null;
        OnDecline = null;
        option.gameObject.SetActive(false);
        option.isOn = false;
        gameObject.SetActive(true);
    }

    public void Open(string text, System.Action action, string option_text, System.Action optionAction)
    {
        message.text = text;
        OnAccept = action;
        OnOption = optionAction;
        OnDecline = null;
        option.isOn = false;
        option_label.text = option_text;
        option.gameObject.SetActive(true);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// OnDecline is set after calling the shared overload, which clears it.
    /// </summary>
    public void Open(string text, System.Action action, string option_text, System.Action optionAction, System.Action decline)
    {
        Open(text, action, option_text, optionAction);
        OnDecline = decline;
    }

    public void Close()
    {
        Decline();
    }

    public void Accept()
    {
        gameObject.SetActive(false);
        // The checkbox action runs before the accept action.
        if(OnOption != null && option.isOn)
        {
            OnOption();
        }

        if (OnAccept != null)
        {
            OnAccept();
        }
    }

    public void Decline()
    {
        gameObject.SetActive(false);
        if (OnDecline != null)
        {
            OnDecline();
        }
        OnDecline = null;
        OnAccept = null;
    }
}
