/*
 * Boots to the login panel and drives music, unit sounds and the debug console. It reads the log
 * through Debug.logged to check the messages for a missing clip and for console commands.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class SoundAndConsoleTests
{
    // the lines logged while the action runs
    static List<string> Logged(Action action)
    {
        var log = new List<string>();
        // Every log type is kept, so plain console replies are captured along with errors.
        Action<string, LogType> listen = (text, type) => log.Add(text);
        Debug.logged += listen;
        try { action(); } finally { Debug.logged -= listen; }
        return log;
    }

    [Fact]
    public void MusicAndSoundsPlayByIdAtTheSettingsVolume()
    {
        FreshGame.ToLoginPanel("GameSoundAndConsoleTests");
        AudioSource music = SoundManager.musicPlayer;

        SoundManager.PlayMusic(1, true);
        PlayerLoop.RunUntil(() => music.isPlaying, 30);
        Assert.Equal("Music1", music.clip.name);
        Assert.Equal(1, SoundManager.PlayMusic(2, true));
        // The clip change is waited for over up to 30 frames rather than checked at once.
        PlayerLoop.RunUntil(() => music.clip.name == "Sound2", 30);
        Assert.True(music.isPlaying);

        GameSetting.SetMusicVolume(0.5f);
        Assert.Equal(0.5f, music.volume);
        GameSetting.SetAudioMute(true);
        // Mute forces the player's volume to 0 regardless of the music volume set just before.
        Assert.Equal(0f, music.volume);
        GameSetting.SetAudioMute(false);

        SoundSource unit = new GameObject("unit").AddComponent<SoundSource>();
        GameSetting.SetSoundVolume(0.25f);
        unit.PlaySound(2);
        AudioSource at = unit.GetComponent<AudioSource>();
        PlayerLoop.RunUntil(() => at.isPlaying, 30);
        Assert.Equal(0.25f, at.volume);

        Assert.Contains("Can't find data with 99 (at AudioClipTemplate )", Logged(() => SoundManager.PlayMusic(99, true)));
        PlayerLoop.Run(5);
        // After the failed lookup for id 99 and five more frames, the earlier clip is still
        // loaded.
        Assert.Equal("Sound2", music.clip.name);
    }

    [Fact]
    public void TheConsoleRunsTheGMCommandsAndNamesAnUnknownOne()
    {
        FreshGame.ToLoginPanel("GameSoundAndConsoleTests");
        GameSetting.ShowFps = false;

        List<string> log = Logged(() =>
        {
            // The double space collapses in the echo reply, so empty arguments are dropped.
            DebugConsole.Run("echo hello  world");
            DebugConsole.Run("showfps true");
            // With no argument, showfps is rejected and the earlier true stays set.
            DebugConsole.Run("showfps");
            DebugConsole.Run("warp 5");
        });

        Assert.True(GameSetting.ShowFps);
        Assert.Equal(new[] { "echo: hello world", "showfps: True", "showfps: invalid args with ", "Unknown command: warp" }, log);
    }
}
