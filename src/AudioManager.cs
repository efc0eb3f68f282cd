using Analytics;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name; each clip loads through Resources.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private AudioSource _effects;
    private AudioSource _music;

    void Awake()
    {
        _effects = gameObject.AddComponent<AudioSource>();
        // A second source, so one-shot effects never cut off the looping music.
        _music = gameObject.AddComponent<AudioSource>();
        _music.loop = true;
    }

    public void PlaySoundEffect(string name)
    {
        _effects.PlayOneShot(Resources.Load<AudioClip>(name));
    }

    public void PlayMusic(string name)
    {
        _music.clip = Resources.Load<AudioClip>(name);
        _music.Play();
    }

    public void StopMusicByPath(string name)
    {
        // Stops only when the named clip is the one playing; other music keeps going.
        if (_music.isPlaying && _music.clip != null && _music.clip.name == name)
        {
            _music.Stop();
        }
    }
}
