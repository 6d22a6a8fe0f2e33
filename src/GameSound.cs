using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GameSound : MonoBehaviour
{
    /// <summary>
    /// Each variants can be played, and one of them is randomly selected.
    /// If there are no variants, no clip is set.
    /// </summary>
    public List<AudioClip> variants;

    private AudioSource _audio;

    private AudioSource Audio
    {
        get
        {
            if (_audio == null)
            {
                _audio = GetComponent<AudioSource>();
            }

            return _audio;
        }
    }

    private void Awake()
    {
        // The next clip is chosen ahead of time. It stays null if there are no variants.
        Audio.clip = ChooseClip();
    }

    public void Play()
    {
        // A call that comes while a sound is playing is dropped rather than queued.
        if (Audio.isPlaying)
        {
            return;
        }

        // The clip just played is replaced at once, so the next call can sound different.
        Audio.PlayOneShot(Audio.clip);
        Audio.clip = ChooseClip();
    }

    private AudioClip ChooseClip()
    {
        if (variants.Count == 0)
        {
            return null;
        }

        return variants[Random.Range(0, variants.Count)];
    }
}
