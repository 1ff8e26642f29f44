/*
 * Builds two side-by-side text summaries, one for a local save and one for a cloud save, and lets
 * the player pick which one to load. Open must run first: it stores both saves and renders the
 * panels, and the button handlers later load those same stored objects. Each stat is shown in bold
 * only on the side whose value is strictly greater, so equal values appear plain on both sides.
 * Either load choice goes through GameManager's confirm window and then sets cloud_inited. Close
 * dismisses the window without loading anything, sets cloud_inited and is the only path here that
 * calls EnableAutoSave.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class CompareSaveWindow : MonoBehaviour
{
    public Text Cloud;
    public Text Local;

    /// <summary>
    /// Both fields stay null until Open runs, so LoadCloud and LoadLocal depend on Open having been
    /// called first.
    /// </summary>
    private SaveData _local;
    private SaveData _cloud;
    /// <summary>
    /// Both arguments must be non-null because every field is read from both saves. Example with
    /// Souls: local 6 and cloud 5 makes local bold and cloud plain, while 5 and 5 leaves both
    /// plain.
    /// </summary>
    public void Open(SaveData local, SaveData cloud)
    {
        _local = local;
        _cloud = cloud;

        var sb_save = new StringBuilder();
        sb_save.AppendLine("Local:");
        sb_save.AppendLine();

        sb_save.Append("<i>Save time:</i> ");
        // The comparison uses the raw SaveTime values, and ToLocalTime is applied only to the
        // displayed text.
        if (local.SaveTime > cloud.SaveTime)
        {
            sb_save.Append("<b>");
            sb_save.Append(local.SaveTime.ToLocalTime().ToString());
            sb_save.AppendLine("</b>");
        }
        else {
            sb_save.AppendLine(local.SaveTime.ToLocalTime().ToString());
        }
        sb_save.Append("<i>Mysteries:</i> ");
        if (local.Souls > cloud.Souls)
        {
            sb_save.Append("<b>");
            sb_save.Append(local.Souls.ToReadableString("F2"));
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(local.Souls.ToReadableString("F2"));
        }
        sb_save.Append("<i>Total earned mana:</i> ");
        if (local.ManaAllTime > cloud.ManaAllTime)
        {
            sb_save.Append("<b>");
            sb_save.Append(local.ManaAllTime.ToReadableString("F2"));
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(local.ManaAllTime.ToReadableString("F2"));
        }
        sb_save.Append("<i>Total played time:</i> ");
        if (local.TimeTotal > cloud.TimeTotal)
        {
            sb_save.Append("<b>");
            sb_save.Append(Statistic.time_to_string(local.TimeTotal, true));
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(Statistic.time_to_string(local.TimeTotal, true));
        }
        Local.text = sb_save.ToString();

        // A new builder is used so that the cloud panel does not repeat the local text.
        sb_save = new StringBuilder();

        sb_save.AppendLine("Cloud:");
        sb_save.AppendLine();
        sb_save.Append("<i>Save time:</i> ");
        // This block mirrors the local one with the operands swapped, so at most one side of each
        // stat is bolded.
        if (cloud.SaveTime > local.SaveTime)
        {
            sb_save.Append("<b>");
            sb_save.Append(cloud.SaveTime.ToLocalTime().ToString());
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(cloud.SaveTime.ToLocalTime().ToString());
        }
        sb_save.Append("<i>Mysteries:</i> ");
        if (cloud.Souls > local.Souls)
        {
            sb_save.Append("<b>");
            sb_save.Append(cloud.Souls.ToReadableString("F2"));
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(cloud.Souls.ToReadableString("F2"));
        }
        sb_save.Append("<i>Total earned mana:</i> ");
        if (cloud.ManaAllTime > local.ManaAllTime)
        {
            sb_save.Append("<b>");
            sb_save.Append(cloud.ManaAllTime.ToReadableString("F2"));
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(cloud.ManaAllTime.ToReadableString("F2"));
        }
        sb_save.Append("<i>Total played time:</i> ");
        if (cloud.TimeTotal > local.TimeTotal)
        {
            sb_save.Append("<b>");
            sb_save.Append(Statistic.time_to_string(cloud.TimeTotal, true));
            sb_save.AppendLine("</b>");
        }
        else
        {
            sb_save.AppendLine(Statistic.time_to_string(cloud.TimeTotal, true));
        }
        Cloud.text = sb_save.ToString();

        gameObject.SetActive(true);
    }

    public void LoadCloud()
    {
        // Loading happens only in the confirm callback. If the player declines, the window stays
        // open and cloud_inited is left unchanged.
        GameManager.Instance.ConfirmWindow.Open("Load cloud save. Are you sure?", () =>
        {
            GameManager.Instance.SaveData.load_save(_cloud);
            gameObject.SetActive(false);
            GameManager.Instance.cloud_inited = true;
        });
    }

    public void LoadLocal()
    {
        GameManager.Instance.ConfirmWindow.Open("Load local save. Are you sure?", () =>
        {
            GameManager.Instance.SaveData.load_save(_local);
            gameObject.SetActive(false);
            GameManager.Instance.cloud_inited = true;
        });
    }

    /// <summary>
    /// Closing without choosing keeps whatever save is currently loaded.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        GameManager.Instance.cloud_inited = true;
        GameManager.Instance.EnableAutoSave();
    }
}
