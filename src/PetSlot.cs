/*
 * The current companion (GameManager.CurrentPet): the companion chosen, its level, ability power
 * and played time, the companion list, the portrait and the ability bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetSlot : MonoBehaviour
{
    public Pet Pet;
    public PetPanel PetPanel;

    public VariableInt Level;
    public VariableComplex ExpBonus;
    public VariableComplex AbilityPower;
    public VariableComplex ChargeAbilityBoost;
    public VariableInt PlayedTime;
    public VariableInt SkipedPlayedTime;

    public bool AvailableToChange;

    public Image Portrait;
    public GameObject Ability;
    public Image AbilityFiller;

    public void SetPet(PetNames key)
    {
        // gap: issue 6
    }

    public void Block()
    {
        // gap: issue 6
    }

    public void Unblock()
    {
        // gap: issue 6
    }

    public void Restart()
    {
        // gap: issue 6
    }
}
