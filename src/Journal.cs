/*
 * Tabbed journal window with paragon, challenge and trial pages. Open turns the canvas on, always
 * starts on the paragon tab, and enables the challenge and trial switchers according to paragon
 * availability. Each Open* method lights one switcher, dims the other two and closes the other
 * pages. Escape closes the window.
 */
using UnityEngine;

public class Journal : MonoBehaviour {

    public Paragons paragons;
    public ChallengeManager challenges;
    public TrialManager trial;
    public Switcher paragon_switcher;
    public Switcher challenge_switcher;
    public Switcher trial_switcher;
    public DisableCanvas canvas;

   private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Close();
    }

    public void Open()
    {
        canvas.On();
        gameObject.SetActive(true);
        OpenParagons();
        challenge_switcher.Enable(GameManager.Instance.Paragon.ChallengesIsAvailable);
        trial_switcher.Enable(GameManager.Instance.Paragon.TrialsIsAvailable);
    }

    public void Close()
    {
        canvas.Off();
        paragons.Close();
        // The challenge page is hidden by deactivating its object rather than through a close
        // call.
        challenges.gameObject.SetActive(false);
    }

    public void OpenParagons()
    {
        // Paragons is closed first, so the Open that follows always starts from a closed state.
        paragons.Close();
        paragon_switcher.On();
        challenge_switcher.Off();
        trial_switcher.Off();
        challenges.gameObject.SetActive(false);
        paragons.Open();
        trial.Close();
    }

    public void OpenChallenges()
    {
        paragon_switcher.Off();
        challenge_switcher.On();
        trial_switcher.Off();
        paragons.Close();
        challenges.Open();
        trial.Close();
    }

    public void OpenTrials()
    {
        paragon_switcher.Off();
        challenge_switcher.Off();
        trial_switcher.On();
        challenges.gameObject.SetActive(false);
        paragons.Close();
        trial.Open();
    }
}
