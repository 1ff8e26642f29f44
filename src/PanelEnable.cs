/*
 * Ties a DisableCanvas to this object's lifecycle: enabling this object shows the canvas and
 * disabling it hides the canvas.
 */
using UnityEngine;

public class PanelEnable : MonoBehaviour {

    public DisableCanvas canvas;

	private void OnEnable()
	{
        canvas.On();
	}

    private void OnDisable()
	{
        canvas.Off();
	}
}
