/*
 * Declares the skeleton animation contract with update events, plus Spine enums and interfaces for
 * atlas texture loading, timelines and mesh generation. A mesh generator either builds one mesh
 * straight from a skeleton or, in the submeshed form, first turns a skeleton into an instruction
 * and then turns that instruction into a mesh with materials.
 */
using System.Collections.Generic;

public delegate void UpdateBonesDelegate(ISkeletonAnimation skeletonRenderer);

public interface ISkeletonAnimation
{
    event UpdateBonesDelegate UpdateLocal;
    event UpdateBonesDelegate UpdateWorld;
    event UpdateBonesDelegate UpdateComplete;
    void LateUpdate();
    Spine.Skeleton Skeleton { get; }
}

namespace Spine
{
    public enum AttachmentType
    {
        region,
        boundingbox,
        mesh,
        weightedmesh,
    }

    public enum BlendMode
    {
        normal,
        additive,
        multiply,
        screen,
    }

    public interface IUpdatable
    {
        void Update();
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, string path);
        void Unload(object texture);
    }

    public enum TextureWrap
    {
        MirroredRepeat,
        ClampToEdge,
        Repeat,
    }

    public interface Timeline
    {
        /// <summary>
        /// lastTime and time bound the span being applied, alpha weights the applied result, and
        /// events receives the events reached in that span.
        /// </summary>
        void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
    }
}

namespace Spine.Unity.MeshGeneration
{
    public interface ISimpleMeshGenerator
    {
        float Scale { set; }
        UnityEngine.Mesh GenerateMesh(Skeleton skeleton);
        UnityEngine.Mesh LastGeneratedMesh { get; }
    }

    public interface ISubmeshSetMeshGenerator
    {
        MeshAndMaterials GenerateMesh(ExposedList<SubmeshInstruction> instructions, int startSubmesh, int endSubmesh);
        bool GenerateNormals { get; set; }
    }

    public interface ISubmeshedMeshGenerator
    {
        SubmeshedMeshInstruction GenerateInstruction(Skeleton skeleton);
        MeshAndMaterials GenerateMesh(SubmeshedMeshInstruction wholeMeshInstruction);
        List<Slot> Separators { get; }
    }
}
