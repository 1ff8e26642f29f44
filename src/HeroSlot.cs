/*
 * The current hero (GameManager.CurrentHero): the class chosen, its level, experience, ability
 * power and played time, the class list, the portrait, the tip and quote labels, and the
 * selection events.
 */
using System;
using TMPro;
using UnityEngine;

public class HeroSlot : MonoBehaviour
{
    public Hero Hero;
    public HeroPanel HeroPanel;

    public VariableInt Level;
    public VariableBignumber HeroExp;
    public VariableBignumber ClassBonusStacks;
    public VariableComplex AbilityPower;
    public VariableComplex APSpeed;
    public VariableComplex ExpBoost;
    public VariableComplex ExpManaSources;
    public VariableComplex StartingLevel;
    public VariableInt PlayedTime;
    public VariableInt SkipedPlayedTime;

    public Action OnPreSelect, OnSelect;

    public TextMeshProUGUI Tip;
    public TextMeshProUGUI Quote;
    public PortraitFrame Portrait;

    /// <summary>Levels mana sources through upOne for the time given, one each period().</summary>
    public void UpBuilding(float time, Func<int> period, Func<bool> upOne)
    {
        // gap: issue 5
    }
}
