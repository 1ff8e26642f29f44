/*
 * Places a TextMesh Pro tooltip next to a target transform and keeps it inside fixed bounds.
 * SetText must run first: it fills the lazily set rect and bounds, stores the target position and
 * offset, and shows the tip. After that, Update re-aligns the tip every frame through align, which
 * subclasses can replace with their own rule.
 */
using UnityEngine;
using TMPro;

public class FlexTip : MonoBehaviour {

    public TextMeshProUGUI label;

    protected RectTransform rect;
    protected Vector2 size;
    protected Vector3 target;
    protected Vector3 offset;
    protected Vector3 coordOffset;
    protected float worldScale;

    /// <summary>
    /// Runs only once; later calls return early because rect is already set.
    /// </summary>
    private void Init()
    {
        if (rect != null)
            return;

        rect = GetComponent<RectTransform>();
        worldScale = 1 / 64f;
        // Half-extents of the allowed area in world units: (1024, 640) / 2 / 64 = (8, 5), so align
        // keeps the tip's right edge at x ≤ 8 and its bottom at y ≥ -5.
        size = new Vector2(1024, 640) / 2f * worldScale;
    }

    public void SetText(string text, Transform t, Vector3 offSet, float width = 350) {

        Init();

        // Only the position at this moment is stored, so the tip does not follow the target if it
        // moves later.
        target = t.position;
        offset = offSet;

        label.text = text;
        if (rect.sizeDelta.x != width)
            rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);

        transform.position = new Vector3(target.x + offset.x, target.y + offset.y, 0);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        label.text = string.Empty;
        gameObject.SetActive(false);
    }

    public void UpdateText(string text)
    {
        label.text = text;
    }

    protected void Update()
    {
       align();
    }

    protected virtual void align()
    {
        // Each frame starts again from target plus offset, so corrections from earlier frames
        // never build up.
        transform.position = new Vector3(target.x + offset.x, target.y + offset.y, 0);

        // Tip size in world units; a 350-wide rect gives about 5.47. If x = 4 with that width, the
        // right edge at 9.47 passes 8, so the last branch moves the tip by 8 - 5.47 - 4 = -1.47 to
        // x = 2.53.
        var partSize = rect.sizeDelta * worldScale;

        // When the bottom edge would drop below the lower bound, the tip is pulled back by the
        // offset and raised by the overshoot. If it then sticks out on the right, it moves left
        // by its width less twice the vertical offset.
        if (transform.position.y - partSize.y < -size.y)
        {
            var oldPos = transform.position;
            float overshoot = -(size.y + transform.position.y - partSize.y);
            oldPos.x -= (offset.x + offset.y);
            oldPos.y -= (offset.y + offset.x - overshoot);
            transform.position = oldPos;
            if (partSize.x + transform.position.x > size.x)
                transform.position += new Vector3(-partSize.x + 2 * offset.y, 0, 0);
        }
        else if (partSize.x + transform.position.x > size.x)
            transform.position += new Vector3(size.x - partSize.x - transform.position.x, 0, 0);
    }
}
