/*
 * Draws one achievement cell: an icon from the manager's atlas, tier gems taken from the number
 * after a slash in the sprite string, and a dark fade while the achievement is locked. Pointer
 * enter and exit show and hide the shared tip, whose text hides locked entries with high keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;
using UnityEngine.EventSystems;


public class AchievementVisual : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    //data
    public Achievement Achiev;
    public AchievementCategory Category;

    //link
    public AchievementManager manager;
    public Image image;
    public Image fade;
    private bool subscribe;
    private Timer timer;
    public Image[] Tiers;

    //tip
    FlexTip tip;
    [SerializeField]
    Vector3 tipOffset;

    private void OnEnable()
    {
        if (Achiev != null)
        {
            fade.enabled = !Achiev.Unlocked;
        }
    }

    public void SetAchieve(Achievement a)
    {
        // Rebinding the same achievement is skipped, so its fade is refreshed only by OnEnable or
        // ShowTip.
        if (Achiev == a) return;

        Achiev = a;
        string sprite = a.Sprite;
        string[] list = sprite.Split('/');
        image.sprite = manager.Atlas.Get(list[0]);

        if (list.Length > 1)
        {
            // The part after the slash must be an integer, or int.Parse throws. With three tier
            // images, "x/5" gives gemCount 2 and level 4/3 = 1, so two Gems[1] images show; "x/3" gives
            // 0, which becomes 3, at level 0.
            int n = int.Parse(list[1]);
            int gemCount = n % Tiers.Length;
            if (gemCount == 0) gemCount = Tiers.Length;
            int level = (n - 1) / Tiers.Length;
            for (int i = 0; i < Tiers.Length; i++)
            {
                if (i < gemCount) Tiers[i].sprite = manager.Gems[level];
                Tiers[i].gameObject.SetActive(i < gemCount);
            }
        }
        else
        {
            for (int i = 0; i < Tiers.Length; i++)
            {
                Tiers[i].gameObject.SetActive(false);
            }
        }
        fade.enabled = !Achiev.Unlocked;

        // ShowTip and HideTip use this reference, so they need SetAchieve to have run first.
        tip = GameManager.Instance.AchievManager.Tip;
    }

    public void ShowTip()
    {
        fade.enabled = !Achiev.Unlocked;
        tip.SetText(update_tip_text(), transform, tipOffset, 200);
    }

    public void HideTip()
    {
        tip.Close();
    }

    string update_tip_text()
    {
        StringBuilder sb = new StringBuilder();

        // A locked achievement whose key is 300 or more shows only "???" instead of its name,
        // points and description.
        if ((int)Achiev.Key >= 300 && !Achiev.Unlocked)
        {
            sb.Append("???");
        }
        else
        {
            sb.Append("<b>");
            sb.Append(Achiev.Name);
            sb.AppendLine("</b>");
            sb.AppendLine();
            sb.Append(Achiev.Reward);
            sb.AppendLine(" achievement points");
            if (Achiev.Description != null)
            {
                sb.AppendLine();
                sb.AppendLine(Achiev.Description);
            }
            sb.AppendLine(Achiev.Preview());
        }
        return sb.ToString();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ShowTip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HideTip();
    }

    private void InitNext()
    {
        // If Achiev is not in the row, FindIndex returns -1, so n is 0 and the first entry is
        // initialized.
        int n = Category.Row.FindIndex(x => x == Achiev) + 1;
        if (n < Category.Row.Count)
            Category.Row[n].Init();
    }
}
