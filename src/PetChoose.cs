/*
 * An entry of the companion list: its companion, portrait and label. The label tells the level and
 * feature of a companion that may be chosen, or what it still requires. A click chooses it when it
 * is available: character level, unlock conditions (once met they stay met), attribute
 * requirements, the tier-1 companion's level and, for tier 2, the paragon level.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class PetChoose : MonoBehaviour, IPointerClickHandler
{
    public Pet Pet;
    public Sprite Portrait;
    public TextMeshProUGUI Label;

    public bool IsAvailable()
    {
        if (!Pet.Unlocked)
            Pet.Unlocked = Pet.CheckConditions();

        return Pet.Unlocked
            && GameManager.Instance.CurrentHero.Level.ValueInt >= Pet.LevelReq
            && (Pet.Conditions2Reqs == null || Pet.Conditions2Reqs.TrueForAll(x => x.Check()))
            && (Pet.reqPet == null || Pet.reqPet.Level.ValueInt >= Pet.reqPetLevel)
            && (Pet.Tier == 1 || GameManager.Instance.Paragon.PetT2IsAvailable);
    }

    public void UpdateShow()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(Pet.Name);
        if (IsAvailable())
        {
            text.AppendLine("Level " + Pet.Level.ValueInt);
            text.Append(Pet.Feature);
        }
        else
        {
            text.AppendLine("Requires character level " + Pet.LevelReq);
            if (Pet.reqPet != null)
                text.AppendLine("Requires " + Pet.reqPet.Name + " level " + Pet.reqPetLevel);
            if (Pet.Conditions2Reqs != null)
                foreach (ConditionUnlock condition in Pet.Conditions2Reqs)
                    text.AppendLine(condition.Preview());
            foreach (ConditionUnlock condition in Pet.Conditions2Unlock)
                text.AppendLine(condition.Preview());
        }
        Label.text = text.ToString();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsAvailable())
            return;

        GameManager.Instance.CurrentPet.SetPet(Pet.NameKey);
        GameManager.Instance.CurrentPet.PetPanel.Close();
    }
}
