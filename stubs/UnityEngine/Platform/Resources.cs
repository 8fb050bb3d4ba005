// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): assets are read from the files under
// Assets/Resources (see AssetFiles for the kinds), each file once: the next load gives the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text { get { return AssetFiles.Text(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        // the first asset of the given type whose file, without extension, is named by path under Assets/Resources
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string file in Files(Path.Combine(Application.dataPath, "Resources"), path, false))
            {
                Object asset = Fit(LoadFile(file), systemTypeInstance);
                if (asset != null) return asset;
            }
            return null;
        }
        // assetPath names the file with its extension, from the project folder: "Assets/..."
        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string file = Files(Path.GetDirectoryName(Application.dataPath), assetPath, true).FirstOrDefault();
            return file == null ? null : Fit(LoadFile(file), type);
        }

        // a loaded asset is read again from its file on the next load
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string file in s_Loaded.Where(p => ReferenceEquals(p.Value, assetToUnload)).Select(p => p.Key).ToList()) s_Loaded.Remove(file);
        }
        // assets stay while anything may hold them: nothing is unloaded here
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_Done = true }; }

        static Object LoadFile(string file)
        {
            Object asset;
            if (!s_Loaded.TryGetValue(file, out asset) || !asset)
            {
                asset = AssetFiles.Load(file);
                if (asset != null) s_Loaded[file] = asset;
            }
            return asset;
        }
        // the asset as the type asked for: a prefab asked for as a component type gives its root's component
        static Object Fit(Object asset, Type type)
        {
            if (asset == null || type == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        // the files in root/path whose name (without extension unless exact) is the last part of path; as in Unity, case is ignored
        static IEnumerable<string> Files(string root, string path, bool exact)
        {
            string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string dir = root;
            for (int i = 0; dir != null && i < parts.Length - 1; i++)
                dir = Entries(dir, true).FirstOrDefault(d => Same(Path.GetFileName(d), parts[i]));
            if (dir == null || parts.Length == 0) return Enumerable.Empty<string>();
            string last = parts[parts.Length - 1];
            return Entries(dir, false).Where(f => Same(exact ? Path.GetFileName(f) : Path.GetFileNameWithoutExtension(f), last));
        }
        static IEnumerable<string> Entries(string dir, bool folders)
        {
            if (!Directory.Exists(dir)) return Enumerable.Empty<string>();
            return (folders ? Directory.GetDirectories(dir) : Directory.GetFiles(dir)).OrderBy(e => e, StringComparer.Ordinal);
        }
        static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
    }
}
