/*
 * Plays pooled positional game sounds and one-shot UI sounds. Init builds a static lookup from
 * sound id to clips and creates maxAudioSources pooled AudioSources. PlaySound takes the first
 * idle source, picks a clip at random, places the source and plays it. The listener follows the
 * player each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : Manager<SoundManager>
{
    public enum GameSound
    {
        TURRET_WARMUP = 100,
        TURRET_FIRE = 101,

        MISSILE_LAUNCH = 201,

        MISSILE_BLAST = 205,

        PROJECTILE_IMPACT = 500,
        SHIP_COLLISION = 501,

        MODULE_BREAK = 601,

        MODULE_SHATTER = 602,

        MODULE_DEATH = 610,

        WARP_OUT = 1001,
        WARP_IN = 1002,

        PICKUP_DEFAULT = 2001,
    }

    public List<SoundEntry> gameSounds;

    public Dictionary<UISound, AudioClip> uiSounds;

    public bool gameSoundsEnabled = true;

    public int maxAudioSources = 10;
    public AudioSource audioPrefab;

    public float micElevation;
    public AudioListener microphone;

    public AudioSource uiAudio;

    /// <summary>
    /// Static and filled by Init. PlaySound depends on Init having run first.
    /// </summary>
    private static Dictionary<GameSound, SoundEntry> soundLookup;
    private static List<AudioSource> audioSources;

    public static void PlaySound(GameSound sound, Vector3 position, float volume = 0.5f)
    {
        if (!Instance.gameSoundsEnabled)
        {
            return;
        }

        // When all pooled sources are busy, the request is dropped with a warning rather than
        // cutting off another sound.
        AudioSource audioSource = GetAudioSource();

        if (audioSource == null)
        {
            Debug.LogWarning("Out of audio sources");
            return;
        }

        SoundEntry entry;
        // Missing ids, null lists and empty clip lists all end in the log message below instead of
        // playing.
        soundLookup.TryGetValue(sound, out entry);
        if (entry != null && entry.sounds != null && entry.sounds.Count > 0)
        {
            AudioClip clip;
            if (entry.sounds.Count == 1)
            {
                //One, no need to select
                clip = entry.sounds[0];
            }
            else
            {
                //Multiple, pick one at random
                int roll = Random.Range(0, entry.sounds.Count);
                clip = entry.sounds[roll];
            }

            audioSource.clip = clip;
            audioSource.volume = volume;
            audioSource.transform.position = position;
            audioSource.Play();
        }
        else
        {
            Debug.Log("No sound entries for " + sound);
        }
    }

    private static AudioSource GetAudioSource()
    {
        // Returns the first idle source in pool order, or null when all are playing.
        foreach (AudioSource audio in audioSources)
        {
            if (!audio.isPlaying)
            {
                return audio;
            }
        }

        return null;
    }

    public static void PlayUI(UISound sound)
    {
        if (Instance.uiSounds.ContainsKey(sound))
        {
            Instance.uiAudio.PlayOneShot(Instance.uiSounds[sound]);
        }
        else
        {
            // Unknown UI sounds play the MISSING clip, so uiSounds must contain UISound.MISSING.
            Instance.uiAudio.PlayOneShot(Instance.uiSounds[UISound.MISSING]);
        }
    }

    public override void Init()
    {
        base.Init();

        //Fill the lookup
        soundLookup = new Dictionary<GameSound, SoundEntry>();
        foreach (SoundEntry entry in gameSounds)
        {
            // Uses the indexer, so if two entries share a gameSound, the later one replaces the
            // earlier.
            soundLookup[entry.gameSound] = entry;
        }

        //Audio sources
        audioSources = new List<AudioSource>();
        // The pool size is fixed here. At most maxAudioSources game sounds can overlap.
        for (int i = 0; i < maxAudioSources; i++)
        {
            AudioSource audio = Instantiate(audioPrefab);
            audio.transform.parent = transform;
            audioSources.Add(audio);
        }
    }

    private void Awake()
    {
        // Ensures the dictionary exists so that PlayUI's lookups never hit a null dictionary.
        if (uiSounds == null)
        {
            uiSounds = new Dictionary<UISound, AudioClip>();
        }
    }

    private void Update()
    {
        // Places the listener micElevation units above the player, so positional sounds are heard
        // from just above the ship.
        microphone.transform.position = Player.PlayerPosition + Vector3.up * micElevation;
    }
}

[System.Serializable]
public class SoundEntry
{
    public SoundManager.GameSound gameSound;
    public List<AudioClip> sounds;
}
