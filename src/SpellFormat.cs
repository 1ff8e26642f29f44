/*
 * Holds one spell definition read from a file, with every field kept as text; TypeBehavior
 * defaults to the name of Instant when the source omits it.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class SpellFormat {
    public string Name;
    public string Description;
    public string Key;
    public string Build;
    public string SpellType;
    public string Duration;
    public string Requirements;
    public string ResetUses;
    public string SB;
    public string Acc;
    public string Priority;
    public string AddCost;
    public string AddCostValue;
    public string AddCostName;
    public string TypeBehavior = SpellTypeBehavior.Instant.ToString();
}
