// The player's options.
using System.Collections.Generic;
using UnityEngine;

public class GameSetting
{
    public static int Quality;
    public static int AntiAliasing;
    public static int CameraEffect;
    public static int AudioMute;
    public static float MusicVolume = 1f;
    public static float SoundVolume = 1f;
    public static bool ShowFps;
    /// <summary>
    /// Not loaded or saved in this class.
    /// </summary>
    public static Dictionary<string, bool> PushOnOff = new Dictionary<string, bool>();
    public static string LastGameServer = string.Empty;
    public static int DisplayCount;

    /// <summary>
    /// Each saved option falls back to the engine's current quality and antialiasing or the field
    /// defaults, then goes through its setter, which saves it again and applies it.
    /// </summary>
    public static void Init()
    {
        SetQuality(PlayerPrefs.GetInt("Quality", QualitySettings.GetQualityLevel()));
        SetAntiAliasing(PlayerPrefs.GetInt("AntiAliasing", QualitySettings.antiAliasing));
        SetCameraEffect(PlayerPrefs.GetInt("CameraEffect", CameraEffect));
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", MusicVolume);
        SoundVolume = PlayerPrefs.GetFloat("SoundVolume", SoundVolume);
        // Loaded after the volumes because applying the mute pushes the volumes to SoundManager.
        SetAudioMute(PlayerPrefs.GetInt("AudioMute", AudioMute) != 0);
        LastGameServer = PlayerPrefs.GetString("LastGameServer", LastGameServer);
    }

    public static void SetQuality(int quality)
    {
        Quality = quality;
        PlayerPrefs.SetInt("Quality", quality);
        QualitySettings.SetQualityLevel(quality);
    }

    public static void SetAntiAliasing(int antiAliasing)
    {
        AntiAliasing = antiAliasing;
        PlayerPrefs.SetInt("AntiAliasing", antiAliasing);
        QualitySettings.antiAliasing = antiAliasing;
    }

    public static void SetCameraEffect(int cameraEffect)
    {
        CameraEffect = cameraEffect;
        // Only stored and saved; nothing is applied here.
        PlayerPrefs.SetInt("CameraEffect", cameraEffect);
    }

    public static void SetMusicVolume(float volume)
    {
        MusicVolume = volume;
        PlayerPrefs.SetFloat("MusicVolume", volume);
        // Reapplies through MuteAudioTemp so a saved mute still silences the new volume.
        MuteAudioTemp(false);
    }

    public static void SetSoundVolume(float volume)
    {
        SoundVolume = volume;
        PlayerPrefs.SetFloat("SoundVolume", volume);
        MuteAudioTemp(false);
    }

    public static void SetAudioMute(bool mute)
    {
        AudioMute = mute ? 1 : 0;
        PlayerPrefs.SetInt("AudioMute", AudioMute);
        MuteAudioTemp(false);
    }

    // true silences the sound for a while, as during voice recording; false restores the settings.
    public static void MuteAudioTemp(bool mute)
    {
        // A saved mute wins: with AudioMute 1, MuteAudioTemp(false) still sets both volumes to 0.
        bool silent = mute || AudioMute != 0;
        SoundManager.MusicVolume = silent ? 0f : MusicVolume;
        SoundManager.SoundVolume = silent ? 0f : SoundVolume;
    }

    public static void SetLastServer(string server)
    {
        LastGameServer = server;
        PlayerPrefs.SetString("LastGameServer", server);
    }
}
