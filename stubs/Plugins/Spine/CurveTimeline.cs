// Stand-in for the spine-csharp runtime: the keyframe timelines that the project's RotateTimeline and ScaleTimeline build on.
using System;

namespace Spine
{
    public abstract class CurveTimeline : Timeline
    {
        public CurveTimeline(int frameCount)
        {
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

        // No key sets a curve here, so every frame eases linearly.
        public float GetCurvePercent(int frameIndex, float percent)
        {
            return percent;
        }

        protected static class Animation
        {
            // Returns the index of the time of the first key after target; keys are step floats
            // apart and target lies within the keyed range.
            internal static int binarySearch(float[] values, float target, int step)
            {
                int low = 0, high = values.Length / step - 1;
                while (low < high)
                {
                    int mid = (low + high) >> 1;
                    if (values[mid * step] > target)
                    {
                        high = mid;
                    }
                    else
                    {
                        low = mid + 1;
                    }
                }
                return low * step;
            }
        }
    }

    // Keys stored as time, x, y triples.
    public abstract class TranslateTimeline : CurveTimeline
    {
        internal int boneIndex;
        internal float[] frames;

        public TranslateTimeline(int frameCount)
            : base(frameCount)
        {
            frames = new float[frameCount * 3];
        }
    }
}
