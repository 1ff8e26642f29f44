/*
 * Holds a page's key, content and achievement visuals, and opens or closes the page through its
 * Switcher.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievesPage : MonoBehaviour
{
    public AchievePages Key;
    public Switcher Switcher;
    public Transform Content;
    public Text Lavel;
    public List<AchievementVisual> achieves;

    public void Open()
    {
        Switcher.On();
    }

    public void Close()
    {
        Switcher.Off();
    }
}
