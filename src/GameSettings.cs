using UnityEngine;

/// <summary>
/// The player's settings. Read from PlayerPrefs when created; Save writes them back. m_accel is
/// kept under "use_gyro", the key the main menu's gyro switch saves.
/// </summary>
public class GameSettings
{
    internal SystemLanguage m_Lang;
    internal float m_MusicVolume;
    internal float m_SoundVolume;
    internal bool m_MusicMute;
    internal bool m_SoundMute;
    internal bool m_joystik;
    internal bool m_swipe;
    internal bool m_accel;
    internal float m_Sence;

    public GameSettings()
    {
        m_Lang = (SystemLanguage)PlayerPrefs.GetInt("lang", (int)Application.systemLanguage);
        m_MusicVolume = PlayerPrefs.GetFloat("music_volume", 0.5f);
        m_SoundVolume = PlayerPrefs.GetFloat("sound_volume", 0.5f);
        m_MusicMute = PlayerPrefs.GetInt("music_mute", 0) != 0;
        m_SoundMute = PlayerPrefs.GetInt("sound_mute", 0) != 0;
        m_joystik = PlayerPrefs.GetInt("joystik", 1) != 0;
        m_swipe = PlayerPrefs.GetInt("swipe", 0) != 0;
        m_accel = PlayerPrefs.GetInt("use_gyro", 0) != 0;
        m_Sence = PlayerPrefs.GetFloat("sence", 0.5f);
    }

    internal void Save()
    {
        PlayerPrefs.SetInt("lang", (int)m_Lang);
        PlayerPrefs.SetFloat("music_volume", m_MusicVolume);
        PlayerPrefs.SetFloat("sound_volume", m_SoundVolume);
        PlayerPrefs.SetInt("music_mute", m_MusicMute ? 1 : 0);
        PlayerPrefs.SetInt("sound_mute", m_SoundMute ? 1 : 0);
        PlayerPrefs.SetInt("joystik", m_joystik ? 1 : 0);
        PlayerPrefs.SetInt("swipe", m_swipe ? 1 : 0);
        PlayerPrefs.SetInt("use_gyro", m_accel ? 1 : 0);
        PlayerPrefs.SetFloat("sence", m_Sence);
        PlayerPrefs.Save();
    }
}
