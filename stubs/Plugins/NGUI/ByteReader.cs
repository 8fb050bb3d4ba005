// Stands in for NGUI's ByteReader: reads a UTF-8 text line by line and parses its "key = value" lines.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader(byte[] bytes) { mBuffer = bytes; }

	public ByteReader(TextAsset asset) { mBuffer = asset != null ? asset.bytes : null; }

	public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }

	public string ReadLine()
	{
		if (!canRead) return null;
		// a UTF-8 byte order mark at the start is not part of the text
		if (mOffset == 0 && mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) mOffset = 3;
		int start = mOffset;
		while (mOffset < mBuffer.Length && mBuffer[mOffset] != (byte)'\n') ++mOffset;
		int end = mOffset;
		if (mOffset < mBuffer.Length) ++mOffset;
		if (end > start && mBuffer[end - 1] == (byte)'\r') --end;
		return Encoding.UTF8.GetString(mBuffer, start, end - start);
	}

	// "key = value" per line; lines without '=', empty lines and "//" comments are skipped, "\n" in a value is a line break
	public Dictionary<string, string> ReadDictionary()
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string line;
		while ((line = ReadLine()) != null)
		{
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int split = line.IndexOf('=');
			if (split < 0) continue;
			string key = line.Substring(0, split).Trim();
			if (key.Length == 0) continue;
			dict[key] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
		}
		return dict;
	}
}
