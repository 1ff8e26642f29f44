/*
 * Shows a popup whose label names the challenge and says whether it was completed or failed; Close
 * hides it and empties the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeMessage : MonoBehaviour
{
    public Text Label;

    public void Open(Challenge ch, bool complete = true)
    {
        if (complete)
        {
            Label.text = "Challenge \n" + ch.Name + "\ncompleted!";
        }
        else
        {
            Label.text = "Challenge \n" + ch.Name + "\nfailed!";
        }

        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        Label.text = string.Empty;
    }
}
