/*
 * Builds the gathering skill's rich-text tooltip from CraftManager's Gathering values and the
 * paragon bonus, then opens or closes it through the craft window.
 */
using System.Text;
using UnityEngine;

public class GatheringTip : MonoBehaviour
{
	private Vector2 offset = new Vector2(-2.1f, -0.45f);
	public void ShowTip()
	{
		CraftManager craft = GameManager.Instance.Craft;
		StringBuilder sb = new StringBuilder();
		sb.Append("<b>");
		sb.Append("Gathering");
		sb.AppendLine("</b>");
		sb.AppendLine();
		sb.Append("Level ");
		sb.AppendLine(craft.Gathering.level.ToString());
		sb.Append("Progress: ");
		sb.Append(craft.Gathering.exp.ToReadableString("F0"));
		sb.Append(" / ");
		sb.AppendLine(craft.Gathering.exp2lvl.ToReadableString("F0"));
		sb.AppendLine();
		sb.Append("Increases resource jars accumulation speed by ");
		// bonus is a fraction per level: with bonus 0.05 at level 4, this prints 5% per level and
		// a 20% total.
		sb.Append(craft.Gathering.bonus * 100);
		sb.Append("% per level. Total bonus: ");
		sb.Append(craft.Gathering.bonus * craft.Gathering.level * 100);
		sb.AppendLine("%");
		sb.AppendLine();
		sb.Append("Increased by ");
		// The paragon multiplier includes the base 1, so 1 is subtracted before scaling: a
		// multiplier of 1.12 prints 12.00.
		sb.Append(((GameManager.Instance.Resources.getBonusFromParagons() - 1d) * 100d).ToReadableString("F2"));
		sb.AppendLine("% from Paragon levels (1% per Paragon level).");
		craft.window.OpenTip(sb.ToString(), this.transform, offset, 400);
	}
	public void HideTip()
	{
		GameManager.Instance.Craft.window.CloseTip();
	}
}
