/*
 * Lets the grid and content size fitter lay out the children for one frame after enabling, then
 * disables them so the layout stays fixed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollSortingDisable : MonoBehaviour {

    public GridLayoutGroup grid;
    public ContentSizeFitter fitter;

    private void OnEnable()
    {
        On();
    }

    public void On()
    {
        grid.enabled = true;
        fitter.enabled = true;
        // Unity cannot start a coroutine on an inactive object; when the object becomes active,
        // OnEnable calls On again.
        if(gameObject.activeInHierarchy)
            StartCoroutine(off());
    }

    private IEnumerator off()
    {
        // Waits one frame so the layout pass runs before the components are switched off.
        yield return null;
        grid.enabled = false;
        fitter.enabled = false;
    }
}
