/*
 * Alternative tooltip alignment: the tip flips to the left of the target when it would pass the
 * right bound, and is raised just enough to keep its bottom on the lower bound.
 */
using UnityEngine;

public class FlexTipSq : FlexTip {

    protected override void align()
    {
        transform.position = new Vector3(target.x + offset.x, target.y + offset.y, 0);

        var partSize = rect.sizeDelta * worldScale;

        var pos = transform.position;

        if (target.x + offset.x + partSize.x > size.x)
        {
            pos.x = target.x - offset.x - partSize.x;
        }
        else
        {
            pos.x = target.x + offset.x;
        }

        pos.y = target.y + offset.y;

        // Example: pos.y = -3 and height 3 give over = 5 - 3 - 3 = -1, so pos.y becomes -2 and the
        // bottom sits at -5.
        if (pos.y - partSize.y < -size.y)
        {
            var over = size.y + pos.y - partSize.y;
            pos.y -= over;
        }
        transform.position = pos;
    }
}
