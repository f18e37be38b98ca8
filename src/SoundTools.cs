using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays music and sounds through AudioSource components on one GameObject kept across scenes.
/// One source plays the music; each sound resource gets its own source, so StopSound stops it by
/// name. Clips load from Resources at the sound folder plus the sound table's resource name. The
/// music and sound settings (0 off, 1 on, saved by SetupCtrl) scale every volume.
/// </summary>
public static class SoundTools
{
    private static GameObject m_Root;
    private static AudioSource m_Music;
    private static string m_MusicName;
    private static float m_MusicBase;
    private static Dictionary<string, AudioSource> m_Sounds = new Dictionary<string, AudioSource>();
    private static Dictionary<string, float> m_SoundBase = new Dictionary<string, float>();
    private static float m_MusicVolume;
    private static float m_SoundVolume;

    private static void Init()
    {
        if (m_Root != null)
            return;
        m_Root = new GameObject("SoundTools");
        Object.DontDestroyOnLoad(m_Root);
        m_Music = m_Root.AddComponent<AudioSource>();
        m_Music.loop = true;
        // The same keys and defaults as ClientPlayer's settings.
        m_MusicVolume = PlayerPrefs.HasKey("Prefs_musicesetup") ? PlayerPrefs.GetFloat("Prefs_musicesetup") : 1f;
        m_SoundVolume = PlayerPrefs.HasKey("Prefs_soundsetup") ? PlayerPrefs.GetFloat("Prefs_soundsetup") : 1f;
    }

    private static AudioClip LoadClip(string resname)
    {
        return Resources.Load<AudioClip>(CommonDefines.GetPathName(EAssetType.EAssetType_Sound) + resname);
    }

    /// <summary>
    /// Replaces the music playing, looped.
    /// </summary>
    public static void PlayMusic(string resname, float volume)
    {
        Init();
        m_Music.Stop();
        m_Music.clip = LoadClip(resname);
        m_MusicName = resname;
        m_MusicBase = volume;
        m_Music.volume = volume * m_MusicVolume;
        m_Music.Play();
    }

    /// <summary>
    /// Stops the music only if it is this resource.
    /// </summary>
    public static void StopMusic(string resname)
    {
        if (m_Music != null && m_MusicName == resname)
            m_Music.Stop();
    }

    public static void PlaySound(string resname, bool loop, float volume)
    {
        Init();
        AudioSource source;
        if (!m_Sounds.TryGetValue(resname, out source) || source == null)
        {
            source = m_Root.AddComponent<AudioSource>();
            source.clip = LoadClip(resname);
            m_Sounds[resname] = source;
        }
        m_SoundBase[resname] = volume;
        source.loop = loop;
        source.volume = volume * m_SoundVolume;
        source.Play();
    }

    /// <summary>
    /// Plays the sound table row; volume scales the row's own volume. A missing row plays nothing.
    /// </summary>
    public static void PlaySound(SOUND_ID id, bool loop = false, float volume = 1f)
    {
        SoundConfigData data = SingletonTable<SoundDataManager>.Instance.GetItem((int)id);
        if (data == null)
            return;
        PlaySound(data.resource, loop, data.volume * volume);
    }

    public static void StopSound(string resname)
    {
        AudioSource source;
        if (m_Sounds.TryGetValue(resname, out source) && source != null)
            source.Stop();
    }

    public static void ControlMusicVolume(float value)
    {
        Init();
        m_MusicVolume = value;
        m_Music.volume = m_MusicBase * value;
    }

    public static void ControlSoundVolume(float value)
    {
        Init();
        m_SoundVolume = value;
        foreach (KeyValuePair<string, AudioSource> kv in m_Sounds)
            if (kv.Value != null)
                kv.Value.volume = m_SoundBase[kv.Key] * value;
    }
}
