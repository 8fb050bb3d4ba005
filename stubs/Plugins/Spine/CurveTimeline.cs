// Stand-in for the spine-csharp runtime: keyframe curves (linear, stepped, bezier) and the translate timeline that the project's RotateTimeline and ScaleTimeline build on.
using System;

namespace Spine
{
    public abstract class CurveTimeline : Timeline
    {
        private const float LINEAR = 0, STEPPED = 1, BEZIER = 2;
        private const int ENTRY_SIZE = 5;

        // Per frame: curve type, then the two bezier control points cx1, cy1, cx2, cy2.
        private readonly float[] curves;

        public CurveTimeline(int frameCount)
        {
            curves = new float[Math.Max(0, frameCount - 1) * ENTRY_SIZE];
        }

        public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);

        public void SetStepped(int frameIndex)
        {
            curves[frameIndex * ENTRY_SIZE] = STEPPED;
        }

        // The curve runs from (0, 0) to (1, 1) with the control points (cx1, cy1) and (cx2, cy2).
        public void SetCurve(int frameIndex, float cx1, float cy1, float cx2, float cy2)
        {
            int i = frameIndex * ENTRY_SIZE;
            curves[i] = BEZIER;
            curves[i + 1] = cx1;
            curves[i + 2] = cy1;
            curves[i + 3] = cx2;
            curves[i + 4] = cy2;
        }

        // Eases the linear fraction between frame frameIndex and the next one by that frame's curve.
        public float GetCurvePercent(int frameIndex, float percent)
        {
            int i = frameIndex * ENTRY_SIZE;
            float type = curves[i];
            if (type == LINEAR)
            {
                return percent;
            }
            if (type == STEPPED)
            {
                return 0;
            }
            // Finds the bezier parameter whose x is percent by bisection; x grows with it while the
            // control points' x lie within 0..1.
            float low = 0, high = 1, t = percent;
            for (int step = 0; step < 24; step++)
            {
                t = (low + high) / 2;
                if (Bezier(t, curves[i + 1], curves[i + 3]) < percent)
                {
                    low = t;
                }
                else
                {
                    high = t;
                }
            }
            return Bezier(t, curves[i + 2], curves[i + 4]);
        }

        private static float Bezier(float t, float c1, float c2)
        {
            float u = 1 - t;
            return 3 * u * u * t * c1 + 3 * u * t * t * c2 + t * t * t;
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

    // Moves one bone from keys stored as time, x, y triples; keyed values are offsets from the
    // bone's setup position.
    public class TranslateTimeline : CurveTimeline
    {
        internal int boneIndex;
        internal float[] frames;

        public TranslateTimeline(int frameCount)
            : base(frameCount)
        {
            frames = new float[frameCount * 3];
        }

        public void SetFrame(int frameIndex, float time, float x, float y)
        {
            frameIndex *= 3;
            frames[frameIndex] = time;
            frames[frameIndex + 1] = x;
            frames[frameIndex + 2] = y;
        }

        override public void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
        {
            float[] frames = this.frames;
            if (time < frames[0])
            {
                return;
            }
            Bone bone = skeleton.bones.Items[boneIndex];
            float x, y;
            if (time >= frames[frames.Length - 3])
            {
                x = frames[frames.Length - 2];
                y = frames[frames.Length - 1];
            }
            else
            {
                int frameIndex = Animation.binarySearch(frames, time, 3);
                float prevX = frames[frameIndex - 2], prevY = frames[frameIndex - 1], prevTime = frames[frameIndex - 3];
                float percent = (time - prevTime) / (frames[frameIndex] - prevTime);
                percent = GetCurvePercent(frameIndex / 3 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));
                x = prevX + (frames[frameIndex + 1] - prevX) * percent;
                y = prevY + (frames[frameIndex + 2] - prevY) * percent;
            }
            bone.x += (bone.data.x + x - bone.x) * alpha;
            bone.y += (bone.data.y + y - bone.y) * alpha;
        }
    }
}
