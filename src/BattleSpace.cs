/*
 * Encodes text by XOR with the static key szKey and marks the output with a "Hum#" prefix.
 * Encryption does nothing when EnvEncryptionXml is off or the text already has the prefix.
 * Decryption strips the prefix and applies the same XOR, which undoes it. EncryptionXml rewrites a
 * file in place with the encoded text.
 */
using System;
using System.Text;
using System.IO;

public static class BattleSpace
{
    public static string EnvPath { get; set; }

    public static bool EnvEncryptionXml { get; set; }

    private const int KeyIndexCount = 29;
    public static string szKey;

    public static void EncryptionXml(string filePath)
    {
        // A missing file is ignored without error.
        if (File.Exists(filePath) == false)
        {
            return;
        }

        StreamReader sr = new StreamReader(filePath);
        string content = sr.ReadToEnd();
        sr.Close();

        content = BattleSpace.Encryption(content);

        StreamWriter sw = new StreamWriter(filePath);
        sw.Write(content);
        sw.Flush();
        sw.Close();
    }


    public static string Encryption(string source)
    {
        if (EnvEncryptionXml == false)
        {
            return source;
        }
        // The prefix check stops text from being encoded twice, which would make it undecodable.
        if (source.IndexOf("Hum#") == 0)
        {
            return source;
        }

        int index = 0;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < source.Length; i++)
        {
            char c = source[i];
            // Key positions used are 0, 1, ... 28, then 0 twice (the wrap assigns 0 and uses it),
            // then 1 again. The pattern repeats every 30 characters, and szKey must hold at least
            // 29 characters.
            int sc = (int)c ^ szKey[(index >= KeyIndexCount ? index = 0 : index++)];
            sb.Append((char)sc);
        }
        return "Hum#" + sb.ToString();
    }

    public static string Decryption(string source)
    {
        if (source.IndexOf("Hum#") != 0)
        {
            return source;
        }

        int index = 0;
        StringBuilder sb = new StringBuilder();
        // Starting at 4 skips the prefix, so the key sequence lines up with the one Encryption
        // used.
        for (int i = 4; i < source.Length; i++)
        {
            char c = source[i];
            int sc = (int)c ^ szKey[(index >= KeyIndexCount ? index = 0 : index++)];
            sb.Append((char)sc);
        }
        return sb.ToString();
    }
}
