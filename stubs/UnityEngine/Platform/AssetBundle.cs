// Stand-in for the Unity engine (UnityEngine.AssetBundle): a bundle file here holds just its main asset, written
// as a Resources file is: a prefab's JSON (see AssetFiles), or else the bytes of a TextAsset.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        byte[] m_Bytes;
        Object m_MainAsset;

        internal AssetBundle(string name, byte[] bytes) { this.name = name; m_Bytes = bytes; }

        public Object mainAsset
        {
            get
            {
                if (m_MainAsset == null && m_Bytes != null)
                {
                    string text = AssetFiles.Text(m_Bytes);
                    m_MainAsset = text.TrimStart().StartsWith("{") ? AssetFiles.Prefab(text, name) : new TextAsset(m_Bytes) { name = name };
                }
                return m_MainAsset;
            }
        }

        // the bundle goes; with unloadAllLoadedObjects, the assets loaded from it go too
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && m_MainAsset != null) DestroyImmediate(m_MainAsset);
            m_Bytes = null;
            m_MainAsset = null;
            DestroyImmediate(this);
        }
    }
}
