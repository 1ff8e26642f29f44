/*
 * Marks an on or off state by showing one of two images. On and Off swap which image is active,
 * while Enable separately sets whether the button accepts input.
 */
using UnityEngine;
using UnityEngine.UI;


public class Switcher : MonoBehaviour
{
    public Image OnImage;
    public Image OffImage;
    public Button button; 

    public void On()
    {
        OnImage.gameObject.SetActive(true);
        OffImage.gameObject.SetActive(false);
    }

    public void Off()
    {
        OnImage.gameObject.SetActive(false);
        OffImage.gameObject.SetActive(true);
    }

    public void Enable(bool b)
    {
        button.interactable = b;
    }
}
