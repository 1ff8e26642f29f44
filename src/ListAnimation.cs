/*
 * Base for windows with an open and a closed state. Start toggles the state once, so every window
 * begins open. Open and Close are empty hooks for subclasses to fill.
 */
using System.Collections;
using UnityEngine;

public class ListAnimation : MonoBehaviour {

    public float OpenSize;
    public float CloseSize;
    public RectTransform _transform;

    public bool open_state { get; private set; }

    private void Start ()
    {
        open_state = false;

        Change();
    }
	
	public void Change()
    {
        open_state = !open_state;

        if (open_state)
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    public void AutomaticClose()
    {
        // Closes after five seconds of scaled game time, so the next Change opens again.
        StartCoroutine(wait(5f, () => { open_state = false; Close(); }));
    }

    private IEnumerator wait(float time, System.Action action)
    {
        yield return new WaitForSeconds(time);
        action();
    }

    public virtual void Open()
    {
        
    }

    public virtual void Close()
    {
        
    }
}
