// Plays the voice of a chat message.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class VoicePlayer : MonoBehaviour
{
    static VoicePlayer _current;
    /// <summary>
    /// Creates a hidden "_VoicePlayer" object the first time it is read. AddComponent runs Awake at
    /// once, and Awake sets _current, so the getter returns the new instance. DontDestroyOnLoad
    /// keeps the object across scene loads.
    /// </summary>
    public static VoicePlayer current
    {
        get
        {
            if (_current == null)
            {
                GameObject player = new GameObject("_VoicePlayer");
                player.AddComponent<VoicePlayer>();
                GameObject.DontDestroyOnLoad(player);
            }
            return _current;
        }
    }

    /// <summary>
    /// This is non-null only while a clip from this url is playing. Update clears it once playEnd
    /// passes, and StopPlaying clears it right away.
    /// </summary>
    public string currentPlayingUrl { get; private set; }

    AudioSource source;
    float playEnd;

    void Awake()
    {
        _current = this;
        source = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        if (currentPlayingUrl != null && Time.realtimeSinceStartup >= playEnd)
        {
            currentPlayingUrl = null;
        }
    }

    public void StopPlaying()
    {
        // Stopping the coroutines stops a download or decode that is still running, so an older
        // message can't start playing later.
        StopAllCoroutines();
        source.Stop();
        currentPlayingUrl = null;
    }

    public void PlayWithClientMessage(ChatClientMessage message)
    {
        StopPlaying();
        StartCoroutine(Play(message));
    }

    IEnumerator Play(ChatClientMessage message)
    {
        string url = message.media.url;
        string path = ChatClient.GetMediaLocalPath(url);
        // The media is downloaded only when there is no local copy. The message's status moves to
        // Downloading, then to DownloadFaild on a WWW error (the coroutine ends there), or to
        // Normal once the bytes are saved.
        if (!File.Exists(path))
        {
            message.status = ChatClientMessage.Status.Downloading;
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                message.status = ChatClientMessage.Status.DownloadFaild;
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, www.bytes);
            message.status = ChatClientMessage.Status.Normal;
        }

        byte[] data = File.ReadAllBytes(path);
        // The block size is an Int32 read from the last 8 bytes of the file, and the frames fill
        // the bytes before them. For example, an 808-byte file with block 40 gives (808 - 8) / 40
        // = 20 frames. A file under 8 bytes or a block of 0 or less gives 0 frames, and nothing
        // plays.
        int block = data.Length < 8 ? 0 : BitConverter.ToInt32(data, data.Length - 8);
        int count = block <= 0 ? 0 : (data.Length - 8) / block;
        float[] samples = new float[count * VoiceChatFloatPool.FrameSize];
        byte[] encoded = new byte[block];
        for (int i = 0; i < count; i++)
        {
            Array.Copy(data, i * block, encoded, 0, block);
            // Each block is decoded into a pooled array of FrameSize samples. The samples are
            // copied out before the array goes back to the pool, so the array is not read after
            // Return.
            float[] frame = VoiceChatUtils.SpeexDecompress(encoded, block);
            Array.Copy(frame, 0, samples, i * VoiceChatFloatPool.FrameSize, VoiceChatFloatPool.FrameSize);
            VoiceChatFloatPool.Instance.Return(frame);
        }
        if (samples.Length == 0)
            yield break;

        // The clip is mono at 16000 Hz, so playEnd is the sample count divided by 16000. For
        // example, 32000 samples play for 2 seconds of real time.
        AudioClip clip = AudioClip.Create(url, samples.Length, 1, 16000, false);
        clip.SetData(samples, 0);
        source.clip = clip;
        source.Play();
        currentPlayingUrl = url;
        playEnd = Time.realtimeSinceStartup + (float)samples.Length / 16000;
    }
}
