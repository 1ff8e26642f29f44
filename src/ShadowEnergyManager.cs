/*
 * The Liquid Shadow meter of the Umbramancer and the Desolator (the "shadow" prefab): the shadow
 * energy their spells spend, with its income multiplier, shown while active.
 */
using UnityEngine;

public class ShadowEnergyManager : MonoBehaviour
{
    public static ShadowEnergyManager instance;

    public VariableBignumber ShadowEnergy;
    public VariableComplex IncomeMod;

    public void Init()
    {
        // gap: issue 5
    }

    public void Activate()
    {
        // gap: issue 5
    }

    public void Deactivate()
    {
        // gap: issue 5
    }

    public bool isActivated()
    {
        // gap: issue 5
        return false;
    }
}
