/*
 * Plays sound effects and music by template id and keeps their volumes in step. Ids are resolved
 * through TemplateDict to an asset path, loaded asynchronously by AssetLoader and played either on
 * a given object's AudioSource or, without one, as a 2D one-shot on an active AudioListener.
 * Volumes and the set of registered SoundSource objects are static: changing SoundVolume pushes
 * the value to every registered source, and changing MusicVolume to musicPlayer. PlayMusic needs
 * an instance whose Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private static SoundManager Instance = null;

    void Awake()
    {
        Instance = this;

        // The manager's own AudioSource, reused or added, carries music; DontDestroyOnLoad keeps
        // it across scene loads.
        musicPlayer = GetComponent<AudioSource>();
        if (musicPlayer == null)
        {
            musicPlayer = gameObject.AddComponent<AudioSource>();
        }
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        Instance = null;
    }
       
    //音效大小
	private static float soundVolume = 1.0f;
    public static float SoundVolume
    {
        get
        {
            return soundVolume;
        }
        set
        {
            // Only a real change is propagated, setting the volume on every registered source.
            if (value != soundVolume)
            {
                soundVolume = value;
                UpdateSoundVolume();
            }
        }
    }

    //音乐大小
    private static float musicVolume = 1.0f;
    public static float MusicVolume
    {
        get
        {
            return musicVolume;
        }
        set
        {
            if (value != musicVolume)
            {
                musicVolume = value;
                UpdateMusicVolume();
            }
        }
    }

    //接收音效的StaticObject的列表
    private static HashSet<SoundSource> soundSources = new HashSet<SoundSource>();

    private static int lastMusicId = -1;

    public static AudioSource musicPlayer;

    public static AudioListener mListener;

    /// <summary>
    /// 注册接收音效的对象
    /// </summary>
    public static void RegisterSoundSource(SoundSource s)
    {
        // The HashSet ignores a second registration; the source gets the current effect volume at
        // once.
        soundSources.Add(s);
        s.SetVolume(soundVolume);
    }
    public static void UnregisterSoundSource(SoundSource s)
    {
        soundSources.Remove(s);
    }

    /// <summary>
    /// 播放3D音效
    /// </summary>
    public static void Play3DSound(int id, SoundSource s, bool isMusic = false)
    {
        // 3D playback needs a positive id and a source; Play2DSound below accepts any non-zero id,
        // including negative ones.
        if (id > 0 && s != null)
        {
            LoadAndPlay(id, s.gameObject, isMusic);
        }
    }

    public static void Play2DSound(int id)
    {
        if (id != 0)
            LoadAndPlay(id, null);
    }

    /// <summary>
    /// 音量变更时更新
    /// </summary>
    private static void UpdateSoundVolume()
    {
        foreach (SoundSource s in soundSources)
        {
            s.SetVolume(SoundVolume);
        }
    }

    /// <summary>
    /// 播放音乐
    /// 若Id与上次相同并且clip不为空则不处理
    /// </summary>
    /// <returns>上一次播的音效.</returns>
    public static int PlayMusic(int id, bool loop = true)
    {
        if (Instance == null)
            return -1;

        int preId = lastMusicId;
        // 先帮忙过滤一次
        if ((lastMusicId == id) && (musicPlayer.clip != null))
        {
            return preId;
        }

        LoadAndPlay(id, Instance.gameObject, true, loop, (clip) => lastMusicId = id);
        return preId;
    }

    /// <summary>
    /// 音量变更时更新
    /// </summary>
    private static void UpdateMusicVolume()
    {
        if (musicPlayer != null)
            musicPlayer.volume = MusicVolume;
    }

    private delegate void OnFinished(AudioClip clip);

    private static void LoadAndPlay(int id, GameObject parent, bool isMusic = false, bool loop = true,  OnFinished onFinished = null)
    {
        AudioClipTemplate data = TemplateDict<int, AudioClipTemplate>.GetTemplate(id);
        if (data == null || string.IsNullOrEmpty(data.assetPath))
        {
            Debug.LogWarning("LoadAndPlay failed. id " + id + "not found.");
            return;
        }

        AssetLoader.Load(data.assetPath, (asset) =>
        {
            if (asset == null)
            {
                return;
            }
            AudioClip clip = asset as AudioClip;
            if (clip == null)
            {
                Debug.LogWarning("LoadAndPlay AudioClip failed. id " + id + "," + data.assetPath + "not found.");
                return;
            }

            if (parent == null)
            {
                PlaySound(clip);
            }
            else
            {
                // The object's AudioSource is used or added. Music replaces its clip and loop
                // setting and restarts, while effects use PlayOneShot and so can overlap; the
                // volume is set before either.
                AudioSource player = parent.audio;
                if (player == null)
                {
                    player = parent.AddComponent<AudioSource>();
                    if (player == null)
                    {
                        Debug.LogWarning("Can't add audiosource to " + parent.name);
                        return;
                    }
                }

                if (player != null)
                {
                    player.volume = isMusic ? musicVolume : soundVolume;
                    if (isMusic)
                    {
                        player.clip = clip;
                        player.loop = loop;
                        player.Play();
                    }
                    else
                    {
                        player.PlayOneShot(clip);
                    }
                }
            }

            // onFinished runs only once a clip has loaded; lookup, load and AudioSource failures
            // return before it.
            if (onFinished != null)
            {
                onFinished(clip);
            }
        });
    }

    private static bool IsListenerActive(AudioListener listener)
    {
        return (listener != null) && listener.enabled && listener.gameObject && listener.gameObject.activeInHierarchy;
    }

    private static void PlaySound(AudioClip clip)
    {
        if (clip == null)
        {
            return;
        }

        // The cached listener is reused while enabled and active in the hierarchy; otherwise the
        // first enabled, active listener in the scene is taken, and with none an AudioListener is
        // added to the main camera or any camera found.
        if (mListener == null || !IsListenerActive(mListener))
        {
            AudioListener[] allListeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
            if (allListeners != null)
            {
                for (int i = 0; i < allListeners.Length; ++i)
                {
                    if (allListeners[i] != null && allListeners[i].enabled && allListeners[i].gameObject.activeInHierarchy)
                    {
                        mListener = allListeners[i];
                        break;
                    }
                }
            }
            if (mListener == null)
            {
                Camera cam = Camera.main;
                if (cam == null) cam = FindObjectOfType(typeof(Camera)) as Camera;
                if (cam != null) mListener = cam.gameObject.AddComponent<AudioListener>();
            }
        }
        if (IsListenerActive(mListener))
        {
            AudioSource player = mListener.audio;

            if (player == null)
            {
                player = mListener.gameObject.AddComponent<AudioSource>();
            }
            // Pitch is reset to 1 and the clip plays one-shot scaled by the effect volume.
            player.pitch = 1.0f;
            player.PlayOneShot(clip, SoundManager.soundVolume);
        }
    }
}
