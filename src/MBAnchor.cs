/*
 * Gives a random point on a vertical segment at this transform's x.
 */
using UnityEngine;

public class MBAnchor : MonoBehaviour
{
    public Transform top;
    public Transform bottom;

    public Vector2 GetRandomPosition()
    {
        // The y is drawn between the bottom and top anchors, while the x stays fixed.
        return new Vector2
        {
            x = transform.position.x,
            y = UnityEngine.Random.Range(bottom.position.y, top.position.y)
        };
    }
}
