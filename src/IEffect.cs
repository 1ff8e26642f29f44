/*
 * Effect contract for applying, updating, deleting, setting efficiency and previewing as text.
 */
using UnityEngine;

public interface IEffect
{

    void Apply();
    void SetEfficiency(Variable eff);
    void Delete();
    void Update();
    string Preview(string key = "");
}
