/*
 * Animates a grid-based building list open or closed. It moves the vertical spacing of its
 * GridLayoutGroup toward a target and then sets the anchor from the base class sizes. Each call
 * stops any running animation first, so opening and closing never overlap.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildingListAnimation : ListAnimation
{
    public float OpenSpacing;
    public float CloseSpacing = -52;
    public GridLayoutGroup Grid;

    public override void Close()
    {
        StopAllCoroutines();
        StartCoroutine(anim(CloseSpacing, CloseSize));
    }

    public override void Open()
    {
        StopAllCoroutines();
        StartCoroutine(anim(OpenSpacing, OpenSize));
    }

    IEnumerator<YieldInstruction> anim(float toSpacing, float toSize)
    {
        var duration = 0.1f;
        // Speed comes from the starting distance, so any gap takes about 0.1 s: going from 0 to
        // -52 at 60 fps moves about -8.7 each frame.
        var dist = toSpacing - Grid.spacing.y;
        
        while(Grid.spacing.y != toSpacing)
        {
            var dx = dist * Time.deltaTime / duration;
            var spacing = Grid.spacing;
            var target = spacing.y + dx;
            // Clamping to the target is what ends the loop, which compares for exact equality.
            if (Mathf.Sign(dist) == 1)
            {
                if (target > toSpacing)
                    target = toSpacing;
            }
            else
            {
                if (target < toSpacing)
                    target = toSpacing;
            }
            Grid.spacing = new Vector2(spacing.x, target);
            yield return null;
        }
        _transform.anchorMin = new Vector2(_transform.anchorMin.x, toSize);
        yield return null;
        
    }
}
