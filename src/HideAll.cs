/*
 * Shows or hides a set of ListAnimation windows together, toggled by a button or the Space key. It
 * swaps a sprite to show which action the next press will take.
 */
using UnityEngine;

public class HideAll : MonoBehaviour {

    public Sprite OpenSprite;
    public Sprite CloseSprite;
    public SpriteRenderer Sprite;

    public ListAnimation[] list;

    private bool open_state = false;

    // Use this for initialization
    void Start ()
    {
        // open_state starts false, so this first toggle opens every window.
        Change();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Change();
        }
	}

    public void ShowAllWindows()
    {
        foreach (var e in list)
        {
            e.Open();
        }

        // While the windows are open the sprite shows the close image, and while they are hidden
        // it shows the open image.
        Sprite.sprite = CloseSprite;
    }

    public void HideAllWindows()
    {
        foreach (var e in list)
        {
            e.Close();
        }

        Sprite.sprite = OpenSprite;
    }

    public void Change()
    {
        open_state = !open_state;

        if (open_state)
        {
            ShowAllWindows();
        }
        else
        {
            HideAllWindows();
        }
    }
}
