/*
 * Shared base for the warning markers. On Awake it tags the object and builds two per-instance
 * materials from inline shader source, and Start asks the subclass to Redraw once. Subclasses call
 * UpdateMat and UpdateMesh to set colours and geometry. Every frame the current colour fields are
 * pushed into the materials, so colour changes appear without rebuilding the mesh.
 */
using UnityEngine;
using System.Collections;

public abstract class GameUnitWarningIndicatorBase : MonoBehaviour 
{
    /// <summary>
    /// Fill colour for submesh 0; by default it is red at 20% alpha.
    /// </summary>
    public Color color = new Color(1f, 0f, 0f, 0.2f);
    public Color outlineColor = Color.red;

    /// <summary>
    /// Set to true in OnDestroy, so code that still holds a reference can tell the marker is gone.
    /// </summary>
    public bool destroyed {
        get; protected set;
    }
    protected Material regionMat;
    protected Material outlineMat;

    protected Mesh mesh;

    void Awake() {
        gameObject.tag = "Effect";
        if (regionMat == null) {
            // Fill material: alpha-blended, with no depth writes and back faces culled, drawn just
            // after opaque geometry.
            regionMat = new Material("Shader \"Mobile/IndicatorUnlitTransparent\" {" +
                "Properties {" +
                "    _Color (\"Color\", Color) = (1,1,1,1)" +
                "} " +
                "SubShader {" +
                " Tags {\"Queue\" = \"Geometry+1\" \"RenderType\"=\"Transparent\" }" +
                "Pass {" +
                "     Blend SrcAlpha OneMinusSrcAlpha" +
                "     ZWrite Off Cull Back Fog { Mode Off }" +
                "     Lighting Off" +
                "     ZTest LEqual" +
                "     Color [_Color]" +
                "    BindChannels {" +
                "      Bind \"vertex\", vertex" +
                " }} }" +
                " }");
        }
        if (outlineMat == null) {
            // Outline material: the same as the fill, but with blending off, so the outline is
            // drawn opaque.
            outlineMat = new Material("Shader \"Mobile/IndicatorUnlit\" {" +
                "Properties {" +
                "    _Color (\"Color\", Color) = (1,1,1,1)" +
                "} " +

                "SubShader {" +
                " Tags {\"Queue\" = \"Geometry+1\" }" +
                "Pass {" +
                "     Blend Off" +
                "     ZWrite Off Cull Back Fog { Mode Off }" +
                "     Lighting Off" +
                "     ZTest LEqual" +
                "     Color [_Color]" +
                "    BindChannels {" +
                "      Bind \"vertex\", vertex" +
                " }} }" +
                " }");
        }
    }

    /// <summary>
    /// Geometry is built only once here, so later changes to size fields need another Redraw call.
    /// </summary>
    void Start () {
        Redraw();
    }

    /// <summary>
    /// This instance created the materials, so they are destroyed along with it.
    /// </summary>
    void OnDestroy() {
        if (regionMat != null) {
            DestroyImmediate(regionMat);
            regionMat = null;
        }
        if (outlineMat != null) {
            DestroyImmediate(outlineMat);
            outlineMat = null;
        }
        if (mesh != null) {
            DestroyImmediate(mesh);
            mesh = null;
        }
        destroyed = true;
    }

	public abstract void Redraw();

	protected void UpdateMat() {
		regionMat.SetColor("_Color", color);
		outlineMat.SetColor("_Color", outlineColor);
	}


    /// <summary>
    /// Every call makes a fresh Mesh. The renderer's material order matches the submesh order: fill
    /// first, outline second.
    /// </summary>
    protected void UpdateMesh(Vector3[] vertex, int[] regionTriangles, int[] outlineTriangles) {
        if (mesh != null) {
            Destroy(mesh);
        }
        mesh = new Mesh();
        mesh.vertices = vertex;
        mesh.subMeshCount = 2;
        mesh.SetTriangles(regionTriangles, 0);
        mesh.SetTriangles(outlineTriangles, 1);

        MeshFilter mf = NGUITools.AddMissingComponent<MeshFilter>(this.gameObject);
        mf.sharedMesh = mesh;
        MeshRenderer mr = NGUITools.AddMissingComponent<MeshRenderer>(this.gameObject);
        mr.material = regionMat;
        mr.materials = new Material[] { regionMat, outlineMat };
        mr.castShadows = false;
        mr.receiveShadows = false;
    }

    ////////////////////[Unity内置函数]////////////////////////
    void Update() {
        // This only runs once a mesh exists, so fields like color can be tweened and shown every
        // frame.
        if (mesh != null && regionMat != null && outlineMat != null) {
            UpdateMat();
        }
    }
}
