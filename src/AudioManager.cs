using UnityEngine;

/// <summary>
/// UI sounds and music. The sound and music switches are kept in PlayerPrefs ("SoundEnable",
/// "MusicEnable", 1 = on, on by default). Clips are loaded with Utility.GetAudioClip(name) and played on
/// two AudioSources of a kept "AudioManager" object; the name of the current music is recorded
/// (also when no clip is found).
/// </summary>
public class AudioManager
{
    private const string SoundKey = "SoundEnable";
    private const string MusicKey = "MusicEnable";

    private static GameObject audioRoot;
    private static AudioSource soundSource;
    private static AudioSource musicSource;

    /// <summary>Name of the music that plays (or would play if music were on); empty when stopped.</summary>
    public static string CurrentMusic = string.Empty;
    /// <summary>False while a level's scene listener hears instead of the UI's.</summary>
    public static bool UIListenerEnabled = true;

    public static bool IsEnableSound()
    {
        return GetFlag(SoundKey);
    }

    public static bool IsEnableMusic()
    {
        return GetFlag(MusicKey);
    }

    public static void ToggleSound()
    {
        SetFlag(SoundKey, !IsEnableSound());
    }

    public static void ToggleMusic()
    {
        bool enable = !IsEnableMusic();
        SetFlag(MusicKey, enable);
        if (enable)
        {
            StartMusic();
        }
        else if (musicSource != null)
        {
            musicSource.Pause();
        }
    }

    public static void PlaySoundUI(string name)
    {
        if (!IsEnableSound() || string.IsNullOrEmpty(name))
        {
            return;
        }
        EnsureSources();
        soundSource.clip = Utility.GetAudioClip(name);
        if (soundSource.clip != null)
        {
            soundSource.Play();
        }
    }

    public static void PlayMusicUI(string name)
    {
        CurrentMusic = name;
        StartMusic();
    }

    public static void StopMusicUI()
    {
        CurrentMusic = string.Empty;
        if (musicSource != null)
        {
            musicSource.Pause();
            musicSource.clip = null;
        }
    }

    public static void EnableUIListener()
    {
        UIListenerEnabled = true;
    }

    public static void DisableUIListener()
    {
        UIListenerEnabled = false;
    }

    static void StartMusic()
    {
        if (!IsEnableMusic() || string.IsNullOrEmpty(CurrentMusic))
        {
            return;
        }
        EnsureSources();
        musicSource.clip = Utility.GetAudioClip(CurrentMusic);
        musicSource.loop = true;
        if (musicSource.clip != null)
        {
            musicSource.Play();
        }
    }

    static void EnsureSources()
    {
        if (audioRoot != null)
        {
            return;
        }
        audioRoot = new GameObject("AudioManager");
        Object.DontDestroyOnLoad(audioRoot);
        soundSource = audioRoot.AddComponent<AudioSource>();
        musicSource = audioRoot.AddComponent<AudioSource>();
    }

    static bool GetFlag(string key)
    {
        return !PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) == 1;
    }

    static void SetFlag(string key, bool enable)
    {
        PlayerPrefs.SetInt(key, enable ? 1 : 0);
        PlayerPrefs.Save();
    }
}
