using UnityEngine;

/// <summary>
/// Plays the music and the sound effects. Whether each is on is kept in PlayerPrefs (on at first); the
/// settings are static because the home screen reads them before the managers exist.
/// </summary>
public class SoundManager : Manager
{
    private const string KEY_SOUND_EFFECT = "SoundManager.SoundEffect";
    private const string KEY_BACK_SOUND = "SoundManager.BackSound";

    private AudioSource m_Music;

    void Awake()
    {
        m_Music = gameObject.AddComponent<AudioSource>();
    }

    public static bool CanPlaySoundEffect()
    {
        return PlayerPrefs.GetInt(KEY_SOUND_EFFECT, 1) == 1;
    }

    public static bool CanPlayBackSound()
    {
        return PlayerPrefs.GetInt(KEY_BACK_SOUND, 1) == 1;
    }

    public static void SetSoundEffect(bool on)
    {
        PlayerPrefs.SetInt(KEY_SOUND_EFFECT, on ? 1 : 0);
    }

    /// <summary>
    /// Turning the music off also stops the music playing.
    /// </summary>
    public static void SetPlayBackSound(bool on)
    {
        PlayerPrefs.SetInt(KEY_BACK_SOUND, on ? 1 : 0);
        SoundManager manager = AppFacade.Instance.GetManager<SoundManager>("SoundManager");
        if (!on && manager != null)
        {
            manager.m_Music.Stop();
        }
    }

    /// <summary>
    /// Plays the music at path when music is on. Without restart, the same music already playing
    /// goes on.
    /// </summary>
    public void PlayBacksound(string path, bool restart, bool loop)
    {
        if (!CanPlayBackSound())
        {
            return;
        }
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (!restart && m_Music.clip == clip && m_Music.isPlaying)
        {
            return;
        }
        m_Music.clip = clip;
        m_Music.loop = loop;
        m_Music.Play();
    }

    /// <summary>
    /// Plays the sound effect at path at the position; with checkSetting only when effects are on.
    /// </summary>
    public void Play(string path, Vector3 position, float volume, bool checkSetting)
    {
        if (checkSetting && !CanPlaySoundEffect())
        {
            return;
        }
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(path), position, volume);
    }
}
