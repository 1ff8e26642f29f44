/*
 * Holds one upgrade's description as plain strings: name, ID, cost, description and sprite; class
 * and effect values; and three condition groups, each made of a condition, a parameter and an
 * argument.
 */
using UnityEngine;

public class UpgradeFormat {

    public string Name;
    public string ID;
    public string Cost;
    public string Description;
    public string Sprite;

    public string Class;
    public string Effect;
    public string V;
    public string Addendum;
    public string Multiplier;
    public string W;

    public string CondtionAccess;
    public string CAParameter;
    public string CAArgumet;

    public string CondtionV;
    public string CVParameter;
    public string CVArgumet;

    public string CondtionW;
    public string CWParameter;
    public string CWArgumet;
}
