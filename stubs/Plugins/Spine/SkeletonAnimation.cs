// Stand-in for the spine-unity runtime: the SkeletonAnimation component keeps the animation it is told to play; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName { get; set; }
    }
}

namespace Spine.Unity.MeshGeneration
{
    // Named by the mesh generator interfaces only; meshes are not generated here.
    public class SubmeshInstruction
    {
    }

    public class SubmeshedMeshInstruction
    {
    }

    public class MeshAndMaterials
    {
    }
}
