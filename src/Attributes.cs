/*
 * Eight attributes numbered 0 to 7 without gaps.
 */
using UnityEngine;

public enum Attributes
{
    //Attribute
    Intelligence = 0, 
    Insight = 1, 
    Spellcraft = 2, 
    Wisdom = 3, 
    Dominance = 4, 
    Patience = 5, 
    Mastery = 6, 
    Empathy = 7
}
