/*
 * Moves game saves in and out as text. Export saves first and puts the exported string in the
 * input field. ImportOpen clears the field for pasting, and Import feeds the field to SaveData,
 * showing an error message on failure. For browser builds, ShowOverlay and HideOverlay are native
 * functions resolved through "__Internal"; the public overlay methods hide the overlay and, for
 * import, pass the received string on to Import.
 */
using System.Runtime.InteropServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OutSaveWindow : MonoBehaviour {

    /// <summary>
    /// Set true by Export and false by ImportOpen, recording which mode the window is in.
    /// </summary>
    public bool export = false;
    public InputField Field;
    public Text Label;
    public Button Ok;
    public Button ImportButton;
    public GameObject EditorLabel;

    private string message_export = "Copy and save text in label:";
    private string message_import = "Insert your save data into the text field.";
    private string message_error = "Save data invalid.";

    #region Web Specific

    #region DllImport

    [DllImport("__Internal", EntryPoint = "ShowOverlay")]
    private static extern void ShowOverlay(string exportedGameSave);

    [DllImport("__Internal", EntryPoint = "HideOverlay")]
    private static extern void HideOverlay();

    #endregion

    /// <summary>
    /// Invoke this method to give the control to the DOM Overlay.
    /// </summary>
    /// <param name="gameSave">String to output in overlay.</param>
    private void ShowImportExportOverlay(string gameSave)
    {
        ShowOverlay(gameSave);
        ToggleCaptureAllInput(false);
    }

    public void ImportFromWebOverlay(string importStr)
    {
        HideOverlay();
        this.Import(importStr);
        ToggleCaptureAllInput(true);
    }

    public void CloseOverlay(string param)
    {
        HideOverlay();
        ToggleCaptureAllInput(true);
    }

    #endregion Web Specific

    private void ToggleCaptureAllInput(bool captureAll)
    {
    }

    public void Export()
    {
        // Saving first makes the exported text match the current state.
        GameManager.Instance.Save();
        export = true;
        Field.text = GameManager.Instance.SaveData.Export();
        Label.text = message_export;
        // In export mode the Ok button is shown and enabled, while import uses ImportButton
        // instead.
        ImportButton.gameObject.SetActive(false);
        Ok.gameObject.SetActive(true);
        Ok.interactable = true;

        EditorLabel.SetActive(true);
    }

    public void ImportOpen()
    {
        export = false;
        Field.text = string.Empty;
        Label.text = message_import;
        ImportButton.gameObject.SetActive(true);
        Ok.gameObject.SetActive(false);
        EditorLabel.SetActive(true);
    }

    public void Import(string text)
    {
        // Failures on this path go to GameManagerVisual.LoadError rather than to the window label.
        var res = GameManager.Instance.SaveData.Import(text);
        if(!res)
        {
            FindObjectOfType<GameManagerVisual>().LoadError();
        }
    }

    public void Import()
    {
        var res = GameManager.Instance.SaveData.Import(Field.text);
        if (!res)
        {
            // On failure the field keeps its text so it can be corrected; on success the editor
            // label is hidden.
            Label.text = message_error;
        }
        else
        {
            EditorLabel.SetActive(false);
        }
    }
}
