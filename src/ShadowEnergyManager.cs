/*
 * The Liquid Shadow meter of the Umbramancer and the Desolator (the "shadow" prefab): the shadow
 * energy their spells spend, with its income multiplier, shown while active. The energy is the
 * spells' "Shadow.ShadowEnergy" once a shadow class has been on.
 */
using TMPro;
using UnityEngine;

public class ShadowEnergyManager : MonoBehaviour
{
    public static ShadowEnergyManager instance;

    public VariableBignumber ShadowEnergy;
    public VariableComplex IncomeMod;

    public TextMeshProUGUI label;

    public void Init()
    {
        instance = this;
        ShadowEnergy = new VariableBignumber(0);
        IncomeMod = new VariableComplex(1);
    }

    void Update()
    {
        label.text = ShadowEnergy.Value.ToReadableString("F0");
    }

    public void Activate()
    {
        GameContext.ContextAddResource("Shadow.ShadowEnergy", ShadowEnergy);
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        gameObject.SetActive(false);
    }

    public bool isActivated()
    {
        return gameObject.activeSelf;
    }
}
