/*
 * Shows a message by setting its label text and activating its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudSaveMessage : MonoBehaviour
{
    public Text Label;
    public string save_cloud = "Game saved to the cloud.";

    public void Open(string text)
    {
        Label.text = text;
        gameObject.SetActive(true);
    }
}
