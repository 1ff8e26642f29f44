/*
 * Grants a one-time event reward: changes rubies, trial keys and coins by 10 each and activates
 * the shop buff pack twice. It then hides its own object and saves the game.
 */
using UnityEngine;

    public class CristmasEvent : MonoBehaviour
    {

        public void Reward()
        {
            GameManager.Instance.Rubies.Change(10);
            GameManager.Instance.Shop.ActivateBuffPack();
            GameManager.Instance.Shop.ActivateBuffPack();
            GameManager.Instance.Trials.Keys.Change(10);
            GameManager.Instance.Coins.Change(10);
            gameObject.SetActive(false);
            GameManager.Instance.Save();
        }

    }
