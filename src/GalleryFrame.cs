/*
 * Handles one gallery tile: it hosts the portrait's frame object, draws the border and lock
 * overlay, and routes clicks. Left click opens the shared preview for the gallery's opened hero,
 * and right click makes an unlocked portrait that hero's active one. Gallery.SetActiveID calls
 * UpdateColor to mark the chosen tile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class GalleryFrame : MonoBehaviour, IPointerClickHandler
{
    #region VARS

    public HeroPortrait Portrait;
    public Image Border;
    public Sprite Normal;
    public Sprite Choosen;
    public GameObject Lock;
    public TextMeshProUGUI Cost;
    public Image ASands;

    #endregion

    #region UNITY

    public void OnEnable()
    {
        UpdateLock();
    }

    #endregion

    #region SERVICE

    public void UpdateData(HeroPortrait p)
    {
        Portrait = p;
        // Moves the portrait's own frame object rather than copying it, so a portrait listed in
        // several blocks sits in one tile at a time; first sibling keeps it drawn beneath the
        // border and lock.
        Portrait.Frame.transform.SetParent(transform);
        Portrait.Frame.transform.SetAsFirstSibling();
        Portrait.Frame.transform.localPosition = Vector3.zero;
        Portrait.Frame.transform.localScale = Vector3.one;
        UpdateLock();
    }

    public void Refresh()
    {
        if (Portrait.Frame.transform.parent != transform)
        {
            Portrait.Frame.transform.SetParent(transform);
            Portrait.Frame.transform.SetAsFirstSibling();
            Portrait.Frame.transform.localPosition = Vector3.zero;
            Portrait.Frame.transform.localScale = Vector3.one;
        }
        UpdateLock();
    }

    public void Open()
    {
        GameManager.Instance.Gallery.Preview.Open(Portrait, GameManager.Instance.Gallery.OpenedKey);
    }

    public void Activate()
    {
        if (!Portrait.Unlocked) return;
        var id = Portrait.ID;
        // Portraits borrowed from another key are encoded as key*10 + ID, e.g. key 3 and ID 2 give
        // 32.
        if (Portrait.Key != GameManager.Instance.Gallery.OpenedKey) id += (int)Portrait.Key * 10;
        GameManager.Instance.Gallery.Activate(GameManager.Instance.Gallery.OpenedKey, id);
    }

    public void UpdateColor(bool isActivated)
    {
        if (isActivated)
        {
            Border.sprite = Choosen;
            // The chosen tile is drawn 25% larger.
            transform.localScale = Vector3.one * 1.25f;
        }
        else
        {
            Border.sprite = Normal;
            transform.localScale = Vector3.one;
        }
        UpdateLock();
    }

    #endregion

    #region ACTIONS

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
            Open();
        else if (eventData.button == PointerEventData.InputButton.Right)
            Activate();
    }

    public void UpdateLock()
    {
        if (Portrait.Unlocked)
        {
            Lock.SetActive(false);
            return;
        }
        // Locked portraits that are Free show their price and the sands icon; others show the lock
        // with no price.
        if (Portrait.Free)
        {
            Cost.text = Portrait.Cost.ToString();
        }
        else
        {
            Cost.text = string.Empty;
        }
        Lock.SetActive(true);
        ASands.enabled = Portrait.Free;
    }

    #endregion
}
