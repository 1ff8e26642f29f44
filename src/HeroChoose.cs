/*
 * An entry of the class list: its class, icon, card label and hero object, and the class's
 * decoration on the orb (a cauldron, an animation), if it has one. A click selects the class:
 * refused while the class may not be changed, for a locked class, below its level, or for the
 * class already chosen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class HeroChoose : MonoBehaviour, IPointerClickHandler
{
    public HeroesNames HeroName;
    public Sprite ClassIcon;
    public Hero Hero;
    public TextMeshProUGUI Label;
    public MonoBehaviour Orb;

    public void OnPointerClick(PointerEventData eventData)
    {
        HeroSlot slot = GameManager.Instance.CurrentHero;
        if (!slot.HeroPanel.isAvailableToOpen() || !Hero.Unlocked || slot.Level.ValueInt < Hero.LevelReq || slot.Hero == Hero) return;

        slot.SetHero(HeroName);
        slot.HeroPanel.Close();
    }
}
