/*
 * Swaps the software cursor between a per-hero normal texture and a per-hero pressed texture while
 * the left or right mouse button is held down.
 */
using System.Collections.Generic;
using UnityEngine;

public class CursorManager : MonoBehaviour
{
    public List<Texture2D> cursors;
    public List<Texture2D> cursorsPresets;
    private Texture2D activeCursor;
    private Texture2D activePresetCursor;

    public void UpdateCursor()
    {
        // The current hero's name key indexes both lists, and an index past the end of either list
        // falls back to entry 0.
        var i = (int)GameManager.Instance.CurrentHero.Hero.NameKey;
        if (cursors.Count <= i) i = 0;
        activeCursor = cursors[i];
        if (cursorsPresets.Count <= i) i = 0;
        activePresetCursor = cursorsPresets[i];
        SetCursor(activeCursor);
    }

    public void Remove()
    {
        activeCursor = null;
        activePresetCursor = null;
        SetCursor(null);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) SetCursor(activePresetCursor);
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) SetCursor(activeCursor);
    }

    private void SetCursor(Texture2D t)
    {
        // The hotspot is the texture's top-left corner.
        Cursor.SetCursor(t, Vector2.zero, CursorMode.ForceSoftware);
    }
}
