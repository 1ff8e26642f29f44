/*
 * A void entity: enabled for its lifetime; a click collects it.
 */
using UnityEngine;

public class BonusClickable : MonoBehaviour
{
    public bool isSpawned;

    public void Enable(float lifetime)
    {
        // gap: issue 13
    }

    public void Disable(bool flag)
    {
        // gap: issue 13
    }
}
