/*
 * On Awake, writes the first configured string into the label; the second string field is not read
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLabelSwitcher : MonoBehaviour {

    public string Steam;
    public string Playfab;

    [SerializeField]
    private Text label;

    void Awake () {
        label.text = Steam;
	}
}
