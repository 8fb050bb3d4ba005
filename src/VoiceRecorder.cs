/*
 * Records microphone input in fixed blocks, compresses each block with Speex and appends the bytes
 * to one in-memory stream that callers read as a byte array or save to a file. A single component
 * on a persistent object serves as the shared instance. StartRecording resets the stream and
 * starts a looping microphone clip, Update pulls each complete block through ProcessRecordSample,
 * and StopRecording ends capture and appends a short trailer after the encoded data.
 */
using System;
using System.IO;
using UnityEngine;

public class VoiceRecorder : MonoBehaviour
{
    public enum ErrorType
    {
        NoErr,
        Err_Other,
        Err_Device_Invalid,
        Err_Busy,
        Err_RecordData_Invalid,
        Err_Upload,
    }

    static VoiceRecorder _instance;
    /// <summary>
    /// Lazily finds or creates the persistent object and adds the component to it; the added
    /// component's Awake is what assigns _instance, so the getter returns whatever Awake stored.
    /// </summary>
    public static VoiceRecorder instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject voiceManager = GameObject.Find("/_VoiceRecorder");
                if (voiceManager == null)
                {
                    voiceManager = new GameObject("_VoiceRecorder");
                }

                voiceManager.AddComponent<VoiceRecorder>();
                GameObject.DontDestroyOnLoad(voiceManager);
            }

            return _instance;
        }
    }

    public AudioClip clip { get; private set; }
    public ErrorType error { get; private set; }
    public bool isRecording { get; private set; }
    public string deviceName { get; private set; }
    public float recordingTime { get; private set; }

    /// <summary>
    /// True once at least one encoded block, or a trailer, has been written since the last
    /// StartRecording.
    /// </summary>
    public bool isValidData
    {
        get
        {
            return recordOutputStream.Length > 0;
        }
    }

    public void ClearError()
    {
        error = ErrorType.NoErr;
    }

    public void LogError(ErrorType err, string msg = "")
    {
        error = err;
        Debug.LogError(string.Format("VoiceRecorder >> Got Error:{0}, Message:{1}", err.ToString(), msg));
    }

    void Awake()
    {
        // A second component removes only itself, not its GameObject, so the existing instance
        // stays the shared one.
        if (_instance != null)
        {
            GameObject.Destroy(this);
            return;
        }

        _instance = this;

        ClearError();

        // On failure the component is disabled and the error stays set, which makes Start, Stop
        // and Save return early.
        if (!InitDevice())
        {
            LogError(ErrorType.Err_Device_Invalid);
            this.enabled = false;
            return;
        }
    }

    bool InitDevice()
    {
        deviceName = string.Empty;
        string[] devices = Microphone.devices;
        if (devices.Length == 0)
        {
            Debug.Log("Got Non-Devices");
            return false;
        }

        foreach (var device in devices)
        {
            int maxFreq, minFreq;
            Microphone.GetDeviceCaps(device, out minFreq, out maxFreq);
            Debug.Log(string.Format("Got Device:{0},minF:{1},maxF{2}", device, minFreq, maxFreq));
            // Picks the last device whose capability range includes 44100 Hz; if none matches, the
            // first listed device is used instead.
            if (minFreq <= 44100 && maxFreq >= 44100)
            {
                deviceName = device;
            }
        }

        if (string.IsNullOrEmpty(deviceName))
        {
            deviceName = devices[0];
        }

        sampleBuffer = new float[1764];
        return !string.IsNullOrEmpty(deviceName);
    }

    /// <summary>
    /// Holds the concatenated Speex output of every block, followed after StopRecording by the
    /// trailer.
    /// </summary>
    private MemoryStream recordOutputStream = new MemoryStream(76800);
    float[] sampleBuffer;
    int maxEncodedBlock = 0;
    int sampleIndex = 0;
    float recordTimeStemp;

    float maxVolume;
    float minVolume;
    public float vol = 1.0f;

    void OnDestroy()
    {
        if (_instance != this)
        {
            return;
        }

        if (isRecording)
        {
            StopRecording();
        }

        _instance = null;
    }

    void Update()
    {
        if (!isRecording)
        {
            return;
        }

        int samplePos = Microphone.GetPosition(deviceName);
        // Consumes only whole blocks of 1764 samples; a partial block waits for a later frame.
        while (sampleIndex + 1764 <= samplePos)
        {
            ProcessRecordSample();
        }

        recordingTime = Time.realtimeSinceStartup - recordTimeStemp;
        // Capture is capped at 60 seconds of real time, matching the 60-second looping clip
        // started in StartRecording.
        if (recordingTime >= 60)
        {
            StopRecording();
        }
    }

    public byte[] GetCurrentCopiedData()
    {
        return recordOutputStream.ToArray();
    }

    public bool StartRecording()
    {
        if (error == ErrorType.Err_Device_Invalid || !this.enabled)
        {
            return false;
        }

        if (isRecording)
        {
            LogError(ErrorType.Err_Busy);
            return false;
        }

        // Other game audio is muted while recording and unmuted again in StopRecording.
        GameSetting.MuteAudioTemp(true);

        clip = Microphone.Start(deviceName, true, 60, 44100);
        isRecording = true;
        recordingTime = 0;
        maxVolume = 0;
        minVolume = 0;

        sampleIndex = 0;
        maxEncodedBlock = 0;
        recordTimeStemp = Time.realtimeSinceStartup;

        recordOutputStream.Seek(0, SeekOrigin.Begin);
        recordOutputStream.SetLength(0);
        
        Resources.UnloadUnusedAssets();
        return isRecording;
    }

    public void StopRecording()
    {
        if (error == ErrorType.Err_Device_Invalid || !this.enabled)
        {
            isRecording = false;
            return;
        }

        if (isRecording)
        {
            Microphone.End(deviceName);

            // Trailer layout: four bytes of maxEncodedBlock, the largest single encoded block,
            // then four bytes of maxVolume, both in the machine's byte order from BitConverter. It
            // is written only when some audio was encoded.
            if (recordOutputStream.Length != 0)
            {
                var maxValueBuffer = BitConverter.GetBytes(maxEncodedBlock);
                recordOutputStream.Write(maxValueBuffer, 0, maxValueBuffer.Length);

                var maxVolumeBuffer = BitConverter.GetBytes(maxVolume);
                recordOutputStream.Write(maxVolumeBuffer, 0, maxVolumeBuffer.Length);
            }
        }

        isRecording = false;
        GameSetting.MuteAudioTemp(false);
        Debug.Log(string.Format("Max Volume:{0} Min Volume:{1}", maxVolume, minVolume));
    }

    bool SaveRecording(string filePath)
    {
        if (error == ErrorType.Err_Device_Invalid || !this.enabled)
        {
            return false;
        }

        if (isRecording)
        {
            LogError(ErrorType.Err_Busy);
            return false;
        }

        if (recordOutputStream.Length == 0)
        {
            LogError(ErrorType.Err_RecordData_Invalid);
            return false;
        }

        var dirName = Path.GetDirectoryName(filePath);
        if (!Directory.Exists(dirName))
        {
            Directory.CreateDirectory(dirName);
        }

        File.WriteAllBytes(filePath, GetCurrentCopiedData());
        return true;
    }

    void ProcessRecordSample()
    {
        // Each block is read from sampleIndex in the clip, resampled into a pooled buffer,
        // compressed, written out, and then both pooled buffers are returned.
        clip.GetData(sampleBuffer, sampleIndex);
        sampleIndex += 1764;
        var floatsData = VoiceChatFloatPool.Instance.Get();
        Resample(sampleBuffer, floatsData);

        int encodedCount = 0;
        var encodedBytes = VoiceChatUtils.SpeexCompress(floatsData, out encodedCount);
        if (encodedCount > maxEncodedBlock)
        {
            maxEncodedBlock = encodedCount;
        }

        recordOutputStream.Write(encodedBytes, 0, encodedCount);
        VoiceChatBytePool.Instance.Return(encodedBytes);
        VoiceChatFloatPool.Instance.Return(floatsData);
    }

    void Resample(float[] src, float[] dst)
    {
        // With equal lengths the samples are copied unchanged, so vol is not applied and maxVolume
        // is not updated.
        if (src.Length == dst.Length)
        {
            Buffer.BlockCopy(src, 0, dst, 0, src.Length * sizeof(float));
            return;
        }

        // Nearest-sample resampling: each output i takes src[floor(i * src.Length / dst.Length)]
        // scaled by vol. For example, if dst held 441 entries, i = 1 would read src[4].
        float factor = 1.0f / dst.Length;
        for (int i = 0; i < dst.Length; i++)
        {
            float factor2 = factor * i * src.Length;
            dst[i] = src[(int)factor2] * vol;
            if (Mathf.Abs(dst[i]) > maxVolume)
            {
                maxVolume = Mathf.Abs(dst[i]);
            }

            if (Mathf.Abs(dst[i]) < minVolume)
            {
                minVolume = dst[i];
            }
        }
    }
}
