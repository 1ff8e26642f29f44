// TEMP until the menu (issue 14) lands: the I key opens the equipment window as Menu.cs does.
using UnityEngine;
public class TempKeyI : MonoBehaviour
{
    void Update() { if (Input.GetKeyDown(KeyCode.I)) GameManager.Instance.Craft.window.Open(); }
}
