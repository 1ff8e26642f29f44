/*
 * Subscribes to scroll casts in Awake and unsubscribes in OnDestroy; each cast of
 * KelphiorsBlackBeam emits the set count of particles from every listed particle system.
 */
using System;
using UnityEngine;

public class ProdigyAnimation : MonoBehaviour
{
    public ProdigyParticle[] particles;

    private void Awake()
    {
        GameManager.Instance.Scrolls.OnCast += OnCast;
    }

    private void OnDestroy()
    {
        GameManager.Instance.Scrolls.OnCast -= OnCast;
    }

    private void OnCast(Spell s)
    {
        if (s.NameKey == Spells.KelphiorsBlackBeam)
            for (var i = 0; i < particles.Length; i++)
                particles[i].Play();
    }

    [Serializable]
    public class ProdigyParticle
    {
        public ParticleSystem particle;
        public int emit;

        public void Play()
        {
            // Default EmitParams keep each system's own particle settings.
            particle.Emit(default(ParticleSystem.EmitParams), emit);
        }
    }
}
