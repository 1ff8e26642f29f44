/*
 * Visual part of the moving bonus. It plays effects when shown and forwards clicks to the bonus.
 */
using UnityEngine;

public class MBonusTrigger : MonoBehaviour
{
    public MovableBonus bonus;
    public ParticleSystem[] particles;
    public AudioSource sfx;
    public SpriteRenderer sprite;

    private void OnEnable() {
        // Particles play or stop according to the global setting, and the sound plays only when
        // sound is on.
        UpdateParticlesOn();
        if (Settings.SoundOn && sfx != null)
            sfx.Play();
    }

    public void UpdateParticlesOn() {
        for (int i = 0; i < particles.Length; i++)
            if (Settings.Particles)
                particles[i].Play();
            else
                particles[i].Stop();
    }

    /// <summary>
    /// Both the UI click and the mouse release call Give, which ignores calls once the bonus is
    /// inactive.
    /// </summary>
    public void OnClick()
    {
        bonus.Give();
    }

    private void OnMouseUp()
    {
        bonus.Give();
    }
}
