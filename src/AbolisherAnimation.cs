/*
 * Fades in particle effects and a material overlay as more scrolls hold an active spell. Each
 * frame counts these spells and maps five or more to full strength. The current level moves toward
 * that target at speed per second. Each new level goes to every particle set and to the alpha of
 * the material's effect colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbolisherAnimation : MonoBehaviour
{
    /// <summary>
    /// Blends linearly from x at level 0 to y at level 1, e.g. amount (10, 50) at 0.5 gives an
    /// emission rate of 30.
    /// </summary>
    [System.Serializable]
    public class AbolisherParticles
    {
        public ParticleSystem particle;
        public Vector2 amount;
        public Vector2 color;

        public void SetState(float t)
        {
            ParticleSystem.EmissionModule em = particle.emission;
            em.rateOverTime = get(amount, t);
            ParticleSystem.MainModule main = particle.main;
            // Only alpha is replaced; the start colour's RGB is kept.
            Color c = main.startColor.color;
            c.a = get(color, t);
            main.startColor = new ParticleSystem.MinMaxGradient(c);
        }

        float get(Vector2 v, float t)
        {
            return v.x + (v.y - v.x) * t;
        }
    }

    [SerializeField] private RawImage image;

    [SerializeField] private AbolisherParticles[] particles;

    public float speed = 0.5f;
    List<Scroll> scrolls;
    float current;
    int count;
    Spell spell;
    [SerializeField]
    float target;

    [SerializeField]
    private Color color;
    private Material material;

    void Awake()
    {
        material = image.material;
        scrolls = GameManager.Instance.Scrolls.Scrolls;
        SetState(0f);
    }

    // Update is called once per frame
    void Update()
    {
        count = 0;
        for (int i = 0; i < scrolls.Count; i++)
        {
            spell = scrolls[i].spell;
            if (spell != null && spell.active)
                count++;
        }


        // For example, 3 active spells give 0.6, and more than 5 give 1.
        target = count / 5f;
        if (target > 1f)
            target = 1f;

        // Once settled, the early return skips rewriting the particles and material.
        if (target == current)
            return;

        // The level snaps to the target when within one step of deltaTime times speed; otherwise
        // it moves one such step toward it.
        if (Mathf.Abs(target - current) <= Time.deltaTime * speed)
            current = target;
        else
            current += Mathf.Sign(target - current) * Time.deltaTime * speed;

        SetState(current);
    }

    private void SetState(float t)
    {
        for (int i = 0; i < particles.Length; i++)
            particles[i].SetState(t);

        SetMaterialState(t);
    }

    private void SetMaterialState(float t)
    {
        // The level becomes the alpha; RGB comes from the serialized colour.
        color.a = t;

        this.material.SetColor("_EffectsLayer2Color", color);
    }
}
