/*
 * Draws one recently unlocked achievement: its icon from the manager's atlas and tier gems parsed
 * from the number after a slash in the sprite string. It also builds a text block of name,
 * description with preview, and point reward.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Text;

public class RecentlyAchievedVisual : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    Image[] tier;
    [SerializeField]
    TextMeshProUGUI label;
    [SerializeField]
    public AchievementManager manager;

    Achievement achieve;

    public void SetAchieve(Achievement achievement)
    {
        // Null or the one already shown is skipped. Because achieve is stored only at the end, a
        // call that throws partway leaves the old one recorded, so the next call tries again.
        if (achievement == null || achieve == achievement) return;

        string sprite = achievement.Sprite;
        string[] list = sprite.Split('/');
        icon.sprite = manager.Atlas.Get(list[0]);

        if (list.Length > 1)
        {
            int n = int.Parse(list[1]);
            // With three tier images, "x/4" gives gemCount 1 and level 3/3 = 1, so one Gems[1] image
            // shows; a multiple of three shows all three.
            int gemCount = n % tier.Length;
            if (gemCount == 0) gemCount = tier.Length;
            int level = (n - 1) / tier.Length;
            for (int i = 0; i < tier.Length; i++)
            {
                if (i < gemCount) tier[i].sprite = manager.Gems[level];
                tier[i].gameObject.SetActive(i < gemCount);
            }
        }
        else
        {
            for (int i = 0; i < tier.Length; i++)
            {
                tier[i].gameObject.SetActive(false);
            }
        }

        StringBuilder sb = new StringBuilder();
        sb.AppendLine(new string(achievement.Name));
        sb.Append(achievement.Description);
        sb.Append(" ");
        sb.AppendLine(achievement.Preview());
        sb.Append("Achievement points: ");
        sb.AppendLine(achievement.Reward.ToString());
        label.text = sb.ToString();

        achieve = achievement;
    }
}
