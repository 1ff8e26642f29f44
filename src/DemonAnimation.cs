/*
 * Scales fire-themed particle effects by counting scrolls whose active spell is in a fixed list of
 * eight fire spells. The count divided by six is the target level. The current level moves toward
 * it at speed per second, and each ParticleAnim blends lifetime, simulation speed and emission by
 * that level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;



public class DemonAnimation : MonoBehaviour
{
    public ParticleAnim[] particles;

    public float speed = 0.5f;
    [SerializeField] float target;
    [SerializeField] float current;
    List<Scroll> scrolls;
    int count;
    Spell spell;

    /// <summary>
    /// Built once in Awake and searched with Contains for each scroll every frame.
    /// </summary>
    List<Spells> fire;
    void Awake()
    {
        scrolls = GameManager.Instance.Scrolls.Scrolls;

        fire = new List<Spells>();
        fire.Add(Spells.FireBall);
        fire.Add(Spells.Hellstorm);
        fire.Add(Spells.SummonInfernalThrasher);
        fire.Add(Spells.GobletOfFire);
        fire.Add(Spells.UncleanKnowledge);
        fire.Add(Spells.ReapWhatYouSow);
        fire.Add(Spells.SummonHornedIncinerator);
        fire.Add(Spells.Hellrage);
    }

    void Update()
    {
        count = 0;
        for (int i = 0; i < scrolls.Count; i++)
        {
            spell = scrolls[i].spell;
            if (spell != null && spell.active && fire.Contains(spell.NameKey))
                count++;
        }

        // The target has no clamp, so seven or eight active fire spells give a level above 1,
        // which carries each blend past its y values.
        target = count / 6f;

        if (target == current)
            return;

        if (Mathf.Abs(target - current) <= Time.deltaTime * speed)
            current = target;
        else
            current += Mathf.Sign(target - current) * Time.deltaTime * speed;

        for (int i = 0; i < particles.Length; i++)
            particles[i].SetState(current);
    }
}

/// <summary>
/// Blends each setting linearly from x at level 0 to y at level 1, e.g. emissionRate (0, 60) at 0.5
/// gives 30.
/// </summary>
[System.Serializable]
public class ParticleAnim
{
    public ParticleSystem particle;
    public Vector2 emissionRate;
    public Vector2 lifeTimeStart;
    public Vector2 lifeTimeEnd;
    public Vector2 simulationSpeed;

    public void SetState(float t)
    {
        ParticleSystem.MainModule main = particle.main;
        // Start lifetime is a random range whose two bounds are each blended.
        main.startLifetime = new ParticleSystem.MinMaxCurve(get(lifeTimeStart, t), get(lifeTimeEnd, t));
        main.simulationSpeed = get(simulationSpeed, t);

        ParticleSystem.EmissionModule em = particle.emission;
        em.rateOverTime = get(emissionRate, t);
    }

    float get(Vector2 v, float t)
    {
        return v.x + (v.y - v.x) * t;
    }
}
