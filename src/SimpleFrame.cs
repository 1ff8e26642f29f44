/*
 * Acts as the frame template whose icon gets an atlas sprite in PortraitCreator.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleFrame : MonoBehaviour
{
    public Image icon;
}
