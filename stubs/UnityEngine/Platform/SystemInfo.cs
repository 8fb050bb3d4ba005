// Stand-in for the Unity engine (UnityEngine.SystemInfo): what this machine offers; the memory is read from it.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // in megabytes
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static bool supportsImageEffects { get { return true; } }
        public static bool supportsRenderTextures { get { return true; } }
    }
}
