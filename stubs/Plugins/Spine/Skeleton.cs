// Stand-in for the spine-csharp runtime: the skeleton, bones and list types that the project's own RotateTimeline and ScaleTimeline animate.
namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items;

        public ExposedList(int capacity = 4)
        {
            Items = new T[capacity];
        }
    }

    // Setup pose of a bone; timelines key their values against it.
    public class BoneData
    {
        public float rotation, scaleX = 1, scaleY = 1;
    }

    public class Bone
    {
        internal BoneData data;
        internal float rotation, scaleX, scaleY;

        public Bone(BoneData data)
        {
            this.data = data;
            rotation = data.rotation;
            scaleX = data.scaleX;
            scaleY = data.scaleY;
        }
    }

    public class Skeleton
    {
        internal ExposedList<Bone> bones = new ExposedList<Bone>();
    }

    // An event fired by a timeline; no timeline here fires one.
    public class Event
    {
    }

    // Named by the mesh generator interfaces only; slots are not drawn here.
    public class Slot
    {
    }

    // Named by the TextureLoader interface only; atlases are not loaded here.
    public class AtlasPage
    {
    }
}
