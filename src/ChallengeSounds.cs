/*
 * Plays a failure or success clip through one shared AudioSource, replacing whatever it was
 * playing.
 */
using UnityEngine;

public class ChallengeSounds : MonoBehaviour
{
    public AudioSource source;

    public AudioClip fail;
    public AudioClip success;

    public void Fail()
    {
        source.clip = fail;
        source.Play();
    }

    public void Success()
    {
        source.clip = success;
        source.Play();
    }
}
