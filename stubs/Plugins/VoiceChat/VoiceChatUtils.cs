// Stand-in for the UnityVoiceChat Speex glue: pooled sample and byte buffers, and a "compression" that packs each sample into 16-bit little-endian PCM instead of Speex.
using System;
using System.Collections.Generic;

public class VoiceChatPool<T>
{
    private readonly Stack<T[]> free = new Stack<T[]>();
    private readonly int size;

    public VoiceChatPool(int size)
    {
        this.size = size;
    }

    public T[] Get()
    {
        return free.Count > 0 ? free.Pop() : new T[size];
    }

    public void Return(T[] buffer)
    {
        if (buffer != null && buffer.Length == size)
        {
            free.Push(buffer);
        }
    }
}

// 40 ms of 16 kHz audio, the span of one 1764-sample block of the 44.1 kHz recording.
public class VoiceChatFloatPool : VoiceChatPool<float>
{
    public const int FrameSize = 640;
    public static readonly VoiceChatFloatPool Instance = new VoiceChatFloatPool();

    private VoiceChatFloatPool()
        : base(FrameSize)
    {
    }
}

public class VoiceChatBytePool : VoiceChatPool<byte>
{
    public static readonly VoiceChatBytePool Instance = new VoiceChatBytePool();

    private VoiceChatBytePool()
        : base(VoiceChatFloatPool.FrameSize * 2)
    {
    }
}

public static class VoiceChatUtils
{
    // Samples outside -1..1 are clipped. The buffer comes from VoiceChatBytePool; length is the
    // count of bytes written.
    public static byte[] SpeexCompress(float[] input, out int length)
    {
        byte[] output = VoiceChatBytePool.Instance.Get();
        int count = Math.Min(input.Length, output.Length / 2);
        for (int i = 0; i < count; i++)
        {
            short sample = (short)Math.Round(Math.Max(-1f, Math.Min(1f, input[i])) * short.MaxValue);
            output[2 * i] = (byte)sample;
            output[2 * i + 1] = (byte)(sample >> 8);
        }
        length = count * 2;
        return output;
    }

    // The inverse of SpeexCompress: length bytes of 16-bit PCM into a frame from
    // VoiceChatFloatPool; samples past the data are silent.
    public static float[] SpeexDecompress(byte[] data, int length)
    {
        float[] output = VoiceChatFloatPool.Instance.Get();
        int count = Math.Min(length / 2, output.Length);
        for (int i = 0; i < output.Length; i++)
        {
            output[i] = i < count ? (short)(data[2 * i] | data[2 * i + 1] << 8) / (float)short.MaxValue : 0f;
        }
        return output;
    }
}
