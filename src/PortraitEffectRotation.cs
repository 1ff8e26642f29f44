/*
 * Spins the object around its Z axis at RotationSpeed degrees per scaled second.
 */
using UnityEngine;

public class PortraitEffectRotation : MonoBehaviour {

    public float RotationSpeed;

    void Update () {
        transform.Rotate(new Vector3(0, 0, 1), Time.deltaTime * RotationSpeed);
    }
}
