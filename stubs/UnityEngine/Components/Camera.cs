// Stand-in for the Unity engine (UnityEngine.Camera): keeps its settings and does the real perspective or
// orthographic projection between world, viewport and screen (Screen.width x Screen.height); nothing renders.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1 }
    public enum DepthTextureMode { None = 0, Depth = 1 }

    public sealed class Camera : Behaviour
    {
        float? m_Aspect;
        Matrix4x4? m_WorldToCamera;

        // the first enabled camera tagged MainCamera in the scene
        public static Camera main { get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        // the camera that is rendering: none, as nothing renders
        public static Camera current { get { return null; } }

        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public bool orthographic { get; set; }
        public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
        [field: SerializeField] public float orthographicSize { get; set; } = 5f;
        [field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
        [field: SerializeField] public float depth { get; set; }
        [field: SerializeField] public int cullingMask { get; set; } = -1;
        [field: SerializeField] public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        [field: SerializeField] public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        [field: SerializeField] public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        [field: SerializeField] public DepthTextureMode depthTextureMode { get; set; }
        [field: SerializeField] public RenderTexture targetTexture { get; set; }
        [field: SerializeField] public bool hdr { get; set; }
        [field: SerializeField] public bool useOcclusionCulling { get; set; } = true;

        // the whole target texture, or the whole screen
        public Rect pixelRect
        {
            // The camera has no viewport rect in this stub, so this is always the full target; in
            // Unity the camera's rect can make pixelRect a part of it.
            get { return targetTexture != null ? new Rect(0f, 0f, targetTexture.width, targetTexture.height) : new Rect(0f, 0f, Screen.width, Screen.height); }
        }
        public float aspect
        {
            get { Rect r = pixelRect; return m_Aspect ?? (r.height > 0f ? r.width / r.height : 1f); }
            set { m_Aspect = value; }
        }

        // world to view space: the inverse of the transform without scale, with z pointing backwards
        public Matrix4x4 worldToCameraMatrix
        {
            get { return m_WorldToCamera ?? Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
            set { m_WorldToCamera = value; }
        }
        public void ResetWorldToCameraMatrix() { m_WorldToCamera = null; }

        // half the height of the view at a distance along the view direction
        float HalfHeight(float distance) { return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = worldToCameraMatrix.MultiplyPoint(position);
            float z = -v.z, h = HalfHeight(z);
            return new Vector3(v.x / (h * aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var view = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, -position.z);
            return worldToCameraMatrix.inverse.MultiplyPoint(view);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return ViewportToWorldPoint(new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z));
        }
        // from the near plane, away from the eye (along the view direction when orthographic)
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        // settings and place of another camera
        public void CopyFrom(Camera other)
        {
            fieldOfView = other.fieldOfView; orthographic = other.orthographic; orthographicSize = other.orthographicSize;
            nearClipPlane = other.nearClipPlane; depth = other.depth; cullingMask = other.cullingMask;
            clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; renderingPath = other.renderingPath;
            depthTextureMode = other.depthTextureMode; targetTexture = other.targetTexture; hdr = other.hdr;
            useOcclusionCulling = other.useOcclusionCulling; m_Aspect = other.m_Aspect; m_WorldToCamera = other.m_WorldToCamera;
            transform.position = other.transform.position; transform.rotation = other.transform.rotation;
        }
        /// <summary>
        /// Both render methods are empty in this stub; in Unity they draw the camera's view at once
        /// into its target texture or onto the screen.
        /// </summary>
        public void Render() { }
        public void RenderWithShader(Shader shader, string replacementTag) { }
    }
}
