/*
 * Converts setting strings into Unity colours, vectors and quaternions, and into arrays,
 * dictionaries and key-value lists of types that Convert.ChangeType handles. The Try methods
 * return false with a default value when the part count is wrong or a number won't parse. The
 * collection methods log a warning, keep going, and fill in defaults for bad entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TypeParser
{
	public static bool TryParseColor(string val, out Color clr)
	{
		clr = Color.black;
		// Quotes become spaces so that Trim strips them at either end; "1,0,0,1" gives opaque red.
		// A null input throws here instead of returning false.
		val = val.Replace ('\"', ' ');
		val = val.Trim ();
		string[] split = val.Split (',');
		// Exactly four parts are required, so "1,0,0" fails before any parsing.
		if (split.Length != 4)
		{  
			return false;
		}
		try
		{
			clr.r = float.Parse (split [0]);
			clr.g = float.Parse (split [1]);
			clr.b = float.Parse (split [2]);
			clr.a = float.Parse (split [3]);
		}
		catch
		{
			return false;
		}
		return true;
	}

	public static bool TryParseVector2(string val, out Vector2 vec2)
	{
		vec2 = Vector2.zero;
		val = val.Replace ('\"', ' ');
		val = val.Trim ();
		string[] split = val.Split (',');
		if (split.Length != 2)
		{  
			return false;
		}
		try
		{
			vec2.x = float.Parse (split [0]);
			vec2.y = float.Parse (split [1]);
		}
		catch
		{
			return false;
		}
		return true;
	}

	public static bool TryParseVector3(string val, out Vector3 vec3)
	{
		vec3 = Vector3.zero;
		val = val.Replace ('\"', ' ');
		val = val.Trim ();
		string[] split = val.Split (',');
		if (split.Length != 3)
		{  
			return false;
		}
		try
		{
			vec3.x = float.Parse (split [0]);
			vec3.y = float.Parse (split [1]);
			vec3.z = float.Parse (split [2]);
		}
		catch
		{
			return false;
		}
		return true;
	}

	public static bool TryParseVector4(string val, out Vector4 vec4)
	{
		vec4 = Vector4.zero;
		val = val.Replace ('\"', ' ');
		val = val.Trim ();
		string[] split = val.Split (',');
		if (split.Length != 4)
		{  
			return false;
		}
		try
		{
			vec4.x = float.Parse (split [0]);
			vec4.y = float.Parse (split [1]);
			vec4.z = float.Parse (split [2]);
			vec4.w = float.Parse (split [3]);
		}
		catch
		{
			return false;
		}
		return true;
	}

	public static bool TryParseQuaternion(string val, out Quaternion quat)
	{
		// On failure the result is identity; on success the four parts are stored as given,
		// without normalising.
		quat = Quaternion.identity;
		val = val.Replace ('\"', ' ');
		val = val.Trim ();
		string[] split = val.Split (',');
		if (split.Length != 4)
		{  
			return false;
		}
		try
		{
			quat.x = float.Parse (split [0]);
			quat.y = float.Parse (split [1]);
			quat.z = float.Parse (split [2]);
			quat.w = float.Parse (split [3]);
		}
		catch
		{
			return false;
		}
		return true;
	}

	public static T[] ParseArray<T>(string val, char sep = ';')
	{
		// Null or empty input gives an empty array. An empty segment, as in "1;;2", is still
		// converted, so for int it warns and yields 0.
		if (string.IsNullOrEmpty (val))
			return new T[0];
		string[] sl = val.Split (sep);
		T[] arr = new T[ sl.Length ];
		for (int i = 0; i < sl.Length; i++)
		{
			try
			{
				arr [i] = (T)Convert.ChangeType (sl [i], typeof(T));
			}
			catch
			{
				Debug.LogWarning (string.Format (
						"Can't convert form {0} to {1}.",  
						val, typeof(T).Name));
				arr [i] = default(T);
			}
		}
		return arr;
	}
	
	public static Dictionary<T1, T2> ParseDictionary<T1, T2> (string val, char sep1 = ';', char sep2 = ',')
	{
		if (string.IsNullOrEmpty (val))
			return new Dictionary<T1, T2> ();
		string[] sl = val.Split (sep1);
		Dictionary<T1, T2> dict = new Dictionary<T1, T2> ();
		for (int i = 0; i < sl.Length; i++) 
		{
			string[] pair = sl [i].Split (sep2);
			// A malformed pair only warns here. A single item then fails on pair[1] and is handled
			// by the catch, and parts after the first two are ignored.
			if(pair.Length != 2)
			{
				Debug.LogWarning (string.Format (
						"Can't convert form {0} to Dictionary<{1}, {2}>.",  
						val, typeof(T1).Name, typeof(T2).Name));
			}

			try
			{
				T1 key = (T1)Convert.ChangeType (pair [0], typeof(T1));
				T2 value = (T2)Convert.ChangeType (pair [1], typeof(T2));
				
				// The first value for a key wins; later duplicates are warned about and skipped.
				if(dict.ContainsKey(key))
				{
					Debug.LogWarning (string.Format (
							"Duplicated key:{0} on {1}.", typeof(T1).Name, val));
					continue;
				}
				
				dict.Add(key, value);
			}
			catch
			{
				Debug.LogWarning (string.Format (
						"Can't convert form {0} to Dictionary<{1}, {2}>.",  
						val, typeof(T1).Name, typeof(T2).Name));
				// For value-type keys such as int, a failed entry is stored once as a default key
				// with a default value; for string keys nothing is added.
				if (default(T1) != null && !dict.ContainsKey(default(T1)))
					dict.Add(default(T1), default(T2));
			}
		}
		return dict;
	}

	public static List<KeyValuePair<T1, T2>> ParseList<T1, T2>(string val, char sep1 = ';', char sep2 = ',')
	{
		if (string.IsNullOrEmpty (val))
			return new List<KeyValuePair<T1, T2>> ();
		string[] sl = val.Split (sep1);
		List<KeyValuePair<T1, T2>> list = new List<KeyValuePair<T1, T2>> ();
		for (int i = 0; i < sl.Length; i++)
		{
			string[] pair = sl [i].Split (sep2);
			// Unlike ParseDictionary, duplicates are kept in order, and every segment adds exactly
			// one entry.
			if(pair.Length != 2)
			{
				Debug.LogWarning (string.Format (
						"Can't convert form {0} to List<KeyValuePair<T1, T2>>.",  
						val, typeof(T1).Name, typeof(T2).Name));
			}			
			
			try
			{
				T1 key = (T1)Convert.ChangeType (pair [0], typeof(T1));
				T2 value = (T2)Convert.ChangeType (pair [1], typeof(T2));				
				
				list.Add(new KeyValuePair<T1, T2>(key, value));
			}
			catch
			{
				Debug.LogWarning (string.Format (
						"Can't convert form {0} to DList<KeyValuePair<T1, T2>>.",  
						val, typeof(T1).Name, typeof(T2).Name));
				// A failed segment becomes a default pair; with int keys, "x,5" gives (0, 0).
				list.Add(new KeyValuePair<T1, T2>(default(T1), default(T2)));
			}
		}
		return list;
	}
}
