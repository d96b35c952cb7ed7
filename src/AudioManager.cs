/*
 * Keeps one object alive across scene loads with two AudioSources, one for looping music and one
 * for one-shot sounds. Both volumes are set to 1 in PlayerPrefs on a first run and read when Init
 * runs. Each volume change writes PlayerPrefs and the matching source together. Clips are loaded
 * by number from Resources/Audio.
 */
using UnityEngine;

/// <summary>
/// Music and sounds, kept across scenes. Volumes live in PlayerPrefs under the two keys below.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public string musicVolumePrefs = "musicVolumePrefs";
    public string soundVolumePrefs = "soundVolumePrefs";

    private AudioSource musicSource;
    private AudioSource soundSource;

    protected override void Init()
    {
        // Survives scene changes so the music keeps playing; UnInit stops it only when this object
        // is destroyed.
        DontDestroyOnLoad(gameObject);
        // First run: both on.
        if (!PlayerPrefs.HasKey(musicVolumePrefs))
        {
            PlayerPrefs.SetFloat(musicVolumePrefs, 1);
        }
        if (!PlayerPrefs.HasKey(soundVolumePrefs))
        {
            PlayerPrefs.SetFloat(soundVolumePrefs, 1);
        }
        musicSource = gameObject.AddComponent<AudioSource>();
        soundSource = gameObject.AddComponent<AudioSource>();
        musicSource.volume = PlayerPrefs.GetFloat(musicVolumePrefs);
        soundSource.volume = PlayerPrefs.GetFloat(soundVolumePrefs);
    }

    protected override void UnInit()
    {
        musicSource.Stop();
    }

    public void PlayMusic(int index, bool loop)
    {
        musicSource.clip = Resources.Load<AudioClip>("Audio/" + index);
        musicSource.loop = loop;
        musicSource.Play();
    }

    public void PlaySound(int index, float pitch = 1)
    {
        // Pitch is set on the whole sound source on every call, and the default of 1 resets it
        // after a pitched smash sound.
        soundSource.pitch = pitch;
        soundSource.PlayOneShot(Resources.Load<AudioClip>("Audio/" + index));
    }

    public void ChangeMusicVolume(float value)
    {
        PlayerPrefs.SetFloat(musicVolumePrefs, value);
        musicSource.volume = value;
    }

    public void ChangeSoundVolume(float value)
    {
        PlayerPrefs.SetFloat(soundVolumePrefs, value);
        soundSource.volume = value;
    }
}
