/*
 * Holds the two offered challenges and the callback until a button picks one; either choice
 * invokes the callback with that challenge and then closes the panel.
 */
using System;
using TMPro;
using UnityEngine;

public class TrialConfirmation : MonoBehaviour {
    public TextMeshProUGUI first;
    public TextMeshProUGUI second;

    Challenge firstChallenge;
    Challenge secondChallenge;
    Action<Challenge> callback;
    public void Open(Challenge f, Challenge s, Action<Challenge> action) {
        first.text=f.Name;
        second.text=s.Name;
        firstChallenge=f;
        secondChallenge=s;
        callback=action;
        gameObject.SetActive(true);
    }
    public void ActivateFirst() {
        callback.Invoke(firstChallenge);
        Close();
    }
    public void ActivateSecond() {
        callback.Invoke(secondChallenge);
        Close();
    }
    /// <summary>
    /// Also the cancel path: the challenges and callback are dropped, active is reset to -1 and the
    /// panel is hidden.
    /// </summary>
    public void Close() {
        firstChallenge=null;
        secondChallenge=null;
        callback=null;
        GameManager.Instance.Trials.active=-1;
        gameObject.SetActive(false);
    }
}
