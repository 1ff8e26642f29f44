/*
 * Builds a rich-text tooltip from the crafting skill's level, progress and per-level bonus and
 * asks the craft window to show it beside this object; HideTip closes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text;

public class CraftingTip : MonoBehaviour
{
    private Vector2 offset = new Vector2(-2.1f, -0.45f);
    public void ShowTip()
    {
        CraftManager craft = GameManager.Instance.Craft;
        StringBuilder sb = new StringBuilder();

        sb.Append("<b>");
        sb.Append("Crafting");
        sb.AppendLine("</b>");
        sb.AppendLine();
        sb.Append("Level ");
        sb.AppendLine(craft.Crafting.level.ToString());
        sb.Append("Progress: ");
        sb.Append(craft.Crafting.exp.ToReadableString("F0"));
        sb.Append(" / ");
        sb.AppendLine(craft.Crafting.exp2lvl.ToReadableString("F0"));
        sb.AppendLine();
        sb.Append("Increases the amount of progress gained when investing resources into improvement and creation of a new item by ");
        // Bonus is a fraction shown as a percent: 0.25 shows as 25, and the total multiplies by
        // level, so level 4 gives 100.
        sb.Append(craft.Crafting.bonus * 100f);
        sb.Append("% per level. Total bonus: ");
        sb.Append((craft.Crafting.bonus * craft.Crafting.level) * 100f);
        sb.AppendLine("%");
        // The tip is anchored to this object's transform, shifted by the fixed offset.
        craft.window.OpenTip(sb.ToString(), transform, offset, 400f);
    }

    public void HideTip()
    {
        GameManager.Instance.Craft.window.CloseTip();
    }
}
