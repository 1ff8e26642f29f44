/*
 * Grants an event reward: changes rubies by 20 and trial keys by 10 and activates the buff pack
 * twice. It then hides itself and saves.
 */
using UnityEngine;

public class Halloween : MonoBehaviour {

    public void Reward()
    {
        GameManager.Instance.Rubies.Change(20);
        GameManager.Instance.Shop.ActivateBuffPack();
        GameManager.Instance.Shop.ActivateBuffPack();
        GameManager.Instance.Trials.Keys.Change(10);
        gameObject.SetActive(false);
        GameManager.Instance.Save();
    }
}
