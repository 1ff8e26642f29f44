/*
 * The pop-up that shows a reward: a title, a picture and a text.
 */
using UnityEngine;

public class PromoShowResult
{
    public void Show(string title, Sprite sprite, string text)
    {
        // gap: issue 8
    }
}
