/*
 * The pop-up that shows a reward: a title, a picture and a text. Close hides it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PromoShowResult : MonoBehaviour
{
    public TextMeshProUGUI Title;
    public Image Icon;
    public TextMeshProUGUI Label;

    public void Show(string title, Sprite sprite, string text)
    {
        Title.text = title;
        Icon.sprite = sprite;
        Label.text = text;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
