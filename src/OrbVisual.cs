/*
 * Gives the orb this object's particle systems by assigning the array to Orb.Passive on every
 * enable. It plays or stops all of them on request.
 */
using UnityEngine;

public class OrbVisual : MonoBehaviour
{
    public ParticleSystem[] particles;

    void OnEnable()
    {
        GameManager.Instance.Orb.Passive = particles;
    }

    public void PlayParticles()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }
    }

    public void StopParticles()
    {
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Stop();
        }
    }

}
