/*
 * A clickable pumpkin that plays a sound and two particle systems for five real seconds. Further
 * clicks while it runs restart the countdown instead of replaying the effect.
 */
using UnityEngine;

public class Pumpkin : MonoBehaviour
{
    public AudioSource sfx;

    public ParticleSystem ps;
    public ParticleSystem ps1;
    public SpriteRenderer face;

    private float timer;

    public void OnMouseDown()
    {
        // The exact comparison works because Update sets timer to exactly 0 when it expires.
        if (timer == 0)
        {
            Activate();
        }
        else
        {
            timer = 5;
        }
    }

    private void Update()
    {
        if (timer > 0 && Time.timeScale != 0)
        {
            float dt = Time.deltaTime / Time.timeScale;
            timer -= dt;
            if (timer <= 0)
            {
                ps.Stop();
                ps1.Stop();
                timer = 0;
            }
            // With more than one second left, the face fades out by dt per frame. In the final
            // second its alpha is set to 1 − timer, so 0.25 s left gives 0.75, and it reaches full
            // opacity at zero.
            if (timer < 1) face.color = new Color(face.color.r, face.color.g, face.color.b, 1-timer);
            else face.color = new Color(face.color.r, face.color.g, face.color.b, face.color.a - dt);
        }
    }

    private void Activate()
    {
        timer = 5;
        if (Settings.SoundOn)
            sfx.Play();
        ps.Play();
        ps1.Play();
    }
}
