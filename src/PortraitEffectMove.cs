using UnityEngine;
using UnityEngine.UI;

public class PortraitEffectMove : MonoBehaviour {

    public Vector2 Direction;
    
    private RawImage Back;

	void Start () {
        Back = GetComponent<RawImage>();
	}
	
	void Update () {
        var tempRect = Back.uvRect;
        tempRect.x += Direction.x * Time.deltaTime;
        tempRect.y += Direction.y * Time.deltaTime;
        Back.uvRect = tempRect;
    }
}
