/*
 * Sends clicks on the hero portrait to the character panel: the left button opens it and the right
 * button opens the class-change view.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HeroFrame : MonoBehaviour, IPointerClickHandler
{
    public CharacterPanel panel;

    public void OnPointerClick(PointerEventData eventData) {
        if(eventData.button == PointerEventData.InputButton.Left) {
            panel.Open();
        }
        if (eventData.button == PointerEventData.InputButton.Right) {
            panel.OpenChangeClass();
        }
    }
}
