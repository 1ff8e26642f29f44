/*
 * The Liquid Shadow meter of the Umbramancer and the Desolator (the "shadow" prefab): the shadow
 * energy their spells spend ("Shadow.ShadowEnergy"), with its income multiplier, shown while
 * active.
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
        GameContext.ContextAddResource("Shadow.ShadowEnergy", ShadowEnergy);
    }

    void Update()
    {
        label.text = ShadowEnergy.Value.ToReadableString("F0");
    }

    public void Activate()
    {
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
