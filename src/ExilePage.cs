/*
 * Switches the exile page between two layouts every frame while its list window is open. With no
 * active challenge it shows the exile image and button; during a challenge it shows the challenge
 * panel and the home button instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExilePage : MonoBehaviour {

    public UpgradeListAnimation ExileList;
    public Image exile;
    public Button exile_button;
    public GameObject challenge;
    public Text challenge_label;
    public Button home;

	// Update is called once per frame
	void Update () {
        // Nothing is toggled while the list is closed, so the last layout set stays in place.
        if (ExileList.Opened)
        {
            var challengeManager = GameManager.Instance.ChallengeManager;
            if (challengeManager.ActiveChallenge == null)
            {
                exile.gameObject.SetActive(true);
                exile_button.gameObject.SetActive(true);
                challenge.gameObject.SetActive(false);
                home.gameObject.SetActive(false);
            }
            else
            {
                exile.gameObject.SetActive(false);
                exile_button.gameObject.SetActive(false);
                challenge.gameObject.SetActive(true);
                home.gameObject.SetActive(true);
            }
        }
    }
}
