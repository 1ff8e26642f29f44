/*
 * Hides or shows a canvas by toggling its Canvas, GraphicRaycaster and optional BoxCollider2D,
 * while the GameObject and its scripts stay active. The components are looked up lazily, so On and
 * Off also work when called before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableCanvas : MonoBehaviour
{
    private Canvas canvas;
    private GraphicRaycaster raycaster;
    private BoxCollider2D coll;

    protected bool init;

    private void Awake()
    {
        if (!init) Init();
    }

    protected void Init() {
        canvas = GetComponent<Canvas>();
        raycaster = GetComponent<GraphicRaycaster>();
        coll = GetComponent<BoxCollider2D>();
        init = true;
    }

    public virtual void On()
    {
        if (!init) Init();

        canvas.enabled = true;
        raycaster.enabled = true;
        // The collider is optional, but Canvas and GraphicRaycaster must be present.
        if (coll != null) coll.enabled = true;
    }

    public virtual void Off()
    {
        if (!init) Init();

        canvas.enabled = false;
        raycaster.enabled = false;
        if (coll != null) coll.enabled = false;
    }
}
