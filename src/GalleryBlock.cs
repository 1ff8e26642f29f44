/*
 * Holds one hero's row of gallery tiles: Add creates a tile per portrait from a prefab under
 * Content, and Open shows or hides the row.
 */
using System.Collections.Generic;
using UnityEngine;

public class GalleryBlock : MonoBehaviour
{
    public HeroesNames Key;
    public Transform Content;
    public List<GalleryFrame> Frames;

    public void Add(HeroPortrait portrait, GalleryFrame prefab)
    {
        var f = Instantiate(prefab, Content);
        f.transform.localScale = Vector3.one;
        f.UpdateData(portrait);
        if (Frames == null) Frames = new List<GalleryFrame>();
        Frames.Add(f);
    }

    public void Open(bool isOpen)
    {
        if (!isOpen)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        // A borrowed portrait's frame object may have been moved into another hero's tile, so each
        // tile takes it back and redraws its lock.
        for (var i = 0; i < Frames.Count; i++) Frames[i].Refresh();
    }
}
