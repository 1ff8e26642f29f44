/*
 * Scrolls a RawImage's texture by shifting its uvRect by Direction per second; for example,
 * Direction (0.1, 0) moves one full texture width every 10 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PortraitEffectMove : MonoBehaviour {

    public Vector2 Direction;
    
    private RawImage Back;

	void Start () {
        Back = GetComponent<RawImage>();
	}
	
	void Update () {
        var uvRect = Back.uvRect;
        uvRect.x += Direction.x * Time.deltaTime;
        uvRect.y += Direction.y * Time.deltaTime;
        Back.uvRect = uvRect;
    }
}
