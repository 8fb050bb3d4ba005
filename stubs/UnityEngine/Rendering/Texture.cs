// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, RenderTexture): textures keep their size
// and the pixels they are given; nothing is uploaded or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;

        internal Texture2D() : this(0, 0) { }
        public Texture2D(int width, int height)
        {
            this.width = width; this.height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>
        /// Coordinates are not clamped or repeated by wrap mode as Unity does: an x past the width
        /// lands in the next row, and one outside the array throws.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { m_Pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> s_Free = new List<RenderTexture>();

        internal RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        public int depth { get; set; }

        public void MarkRestoreExpected() { }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0)
        {
            RenderTexture rt = s_Free.Find(t => t.width == width && t.height == height && t.depth == depthBuffer);
            if (rt == null) return new RenderTexture(width, height, depthBuffer);
            s_Free.Remove(rt);
            return rt;
        }
        public static void ReleaseTemporary(RenderTexture temp) { if (temp != null && !s_Free.Contains(temp)) s_Free.Add(temp); }
    }
}
