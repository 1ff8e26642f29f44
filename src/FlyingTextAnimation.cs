/*
 * Animates one pooled popup: it rises at Speed units per second, fades out over LifeTime, and then
 * returns itself to AnimatedText's pool.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FlyingTextAnimation : MonoBehaviour
{
    public TextMeshPro text;
    public float LifeTime = 1f;
    public float Speed = 1f;

    private float time;

    void OnEnable()
    {
        // Reset on every activation because instances are reused from the pool.
        time = 0f;
    }
    private void Update()
    {
        if (time > LifeTime)
        {
            GameManager.Instance.AnimatedText.TextSet2Pool(this);
        }
        transform.position += new Vector3(0, Speed * Time.deltaTime);
        time += Time.deltaTime;
        // Alpha drops by deltaTime/LifeTime each frame, so with LifeTime 1 an alpha of 1 reaches
        // about 0 after one second.
        text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - Time.deltaTime / LifeTime);
    }
}
