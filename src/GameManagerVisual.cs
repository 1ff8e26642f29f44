/*
 * The main screen's labels: mana and mana per second, refreshed every frame, and the message shown
 * when an imported save cannot be read.
 */
using TMPro;
using UnityEngine;

public class GameManagerVisual : MonoBehaviour
{
    public TextMeshProUGUI Mana;
    public TextMeshProUGUI Income;
    public TextMeshProUGUI Error;

    void Start()
    {
        Error.gameObject.SetActive(false);
    }

    void Update()
    {
        Mana.text = GameManager.Instance.Mana.Value.ToReadableString("F0");
        Income.text = GameManager.Instance.PPS.Value.ToReadableString("F1") + " per second";
    }

    public void LoadError()
    {
        Error.text = "Save data invalid.";
        Error.gameObject.SetActive(true);
    }
}
