/*
 * Plays one of two clips through a single audio source; each call does nothing while sound is
 * switched off in the settings.
 */
using UnityEngine;

public class AlchemistOrbSFX : MonoBehaviour
{
    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip active;
    [SerializeField] private AudioClip clear;

    public void Active()
    {
        if (!Settings.SoundOn) return;
        source.clip = active;
        source.Play();
    }

    public void Clear()
    {
        if (!Settings.SoundOn) return;
        source.clip = clear;
        source.Play();
    }

}
