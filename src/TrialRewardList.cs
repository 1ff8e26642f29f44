/*
 * Shows the reward ranges the trial drops can produce, scaled by the current reward size, and
 * hides reward rows for locked features.
 */
using UnityEngine;
using TMPro;

public class TrialRewardList : MonoBehaviour
{
    public GameObject[] list;
    public TextMeshProUGUI[] labels;

    public void OnEnable() {
        float size = GameManager.Instance.Trials.RewardSize.ValueFloat;
        // Each label mirrors a drop's integer range, and both ends are truncated after scaling.
        // With size 1.5 the coin label at index 3 reads +1-7.
        labels[0].text = "+" + (int)(300 * size * GameManager.Instance.Resources.JarsEff.GetInternalValue.ToFloat()) + "-" + (int)(500 * size * GameManager.Instance.Resources.JarsEff.GetInternalValue.ToFloat()) + " each";
        labels[1].text = "+" + (int)(200 * size) + "-" + (int)(300 * size);
        labels[2].text = "random +" + (int)(6 * size) + "-" + (int)(12 * size) + "h";
        labels[3].text = "+" + (int)(1 * size) + "-" + (int)(5 * size);
    }

    public void Recheck() {
        list[0].SetActive(GameManager.Instance.Paragon.ItemsIsAvailable);
        list[1].SetActive(GameManager.Instance.Paragon.EnchantingIsAvailable);
    }
}
