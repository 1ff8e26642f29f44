/*
 * One cell of the hidden-word puzzle. It holds a single character drawn almost transparent. A left
 * click turns the character red, whether it arrives through the Button listener or the pointer
 * handler.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HiddenLetter : MonoBehaviour, IPointerClickHandler {

    public TextMeshProUGUI label;

    private void Start()
    {
        var btn = GetComponent<Button>();

        if (btn != null)
        {
            btn.onClick.AddListener(OnClick);
        }
    }

    public void SetLetter(char letter)
    {
        label.text = letter.ToString();
        // An alpha of 0.035 keeps the letter barely visible until it is clicked.
        gameObject.SetActive(true);
        label.color = new Color(1, 1, 1, 0.035f);
        // Appends to the object name on every call, so a reused cell keeps growing its name.
        name += " " + letter.ToString();
    }

    public void Clear()
    {
        label.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        label.color = Color.red;
    }

    /// <summary>
    /// A cell counts as occupied whenever its text is not empty; Clear resets this.
    /// </summary>
    public bool IsBusy()
    {
        return label.text != string.Empty;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            OnClick();
        }
    }
}
