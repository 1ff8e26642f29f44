/*
 * A selectable list entry for one challenge. Check greys out the name when the challenge is
 * completed or locked and shows a completion icon. Update follows the manager's active and
 * selected challenges, and Choose shows the challenge's description and sets the start button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeChoose : MonoBehaviour
{
	//challenge this choose corresponds to
	public Challenge Challenge;

	public TextMeshProUGUI Name;

	public TextMeshProUGUI Label;

	public Image Button;

	public Sprite Choosen;

	public Sprite Common;

	public Image Icon;

	public ChallengeManager manager;

	private bool available = false;

	/// <summary>
	/// Must run before Update, Choose or Check can do anything useful, as they read Challenge and
	/// Label.
	/// </summary>
	public void Init(TextMeshProUGUI label, Challenge challenge)
	{
		Label = label;
		Challenge = challenge;
		Name.text = Challenge.Name;
	}

	public void Check()
	{
		if (Challenge == null) return;
		Icon.gameObject.SetActive(Challenge.Completed);
		available = !Challenge.Completed && Challenge.CheckConditions2Unlock();
		if (available) {
			Name.color = Color.white;
		} else {
			Name.color = Color.grey;
		}
	}

	private void Update()
	{

		// The sprite doubles as a flag: Choose runs once, on the first frame this challenge
		// becomes active.
		if (manager.ActiveChallenge == Challenge) {
				if (Button.sprite != Choosen) {
					Button.sprite = Choosen;
					Choose();
				}
		} else if (Button.sprite != Common) {
				Button.sprite = Common;
		}
		if (manager.SelectedChallenge == Challenge) {
			if (Challenge.Completed) {
				// Update only switches the start button on and never off; hiding it is left to
				// Choose.
				if (!manager.Start.gameObject.activeInHierarchy) {
					manager.Start.gameObject.SetActive(true);
				}
			} else if (Challenge.CheckConditions2Unlock() && !manager.Start.gameObject.activeInHierarchy) {
					manager.Start.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// A completed challenge hides the start button here. An uncompleted one shows it only if its
	/// unlock conditions pass.
	/// </summary>
	public void Choose()
	{
		manager.SelectedChallenge = Challenge;
		if (!manager.SelectedChallenge.Completed) {
			manager.Start.gameObject.SetActive(Challenge.CheckConditions2Unlock());
		} else {
			manager.Start.gameObject.SetActive(false);
		}
		Label.text = Challenge.GetDescription();
	}
}
