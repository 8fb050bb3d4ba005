/*
 * Rotates one bone of a Spine skeleton over time from a flat keyframe array, moving it toward the
 * keyed angle by the fraction alpha. Keyed angles are offsets from the bone's setup rotation.
 * Every difference is wrapped into -180 to 180 so bones turn the short way.
 */
using UnityEngine;

namespace Spine {
	public class RotateTimeline : CurveTimeline {
		/// <summary>
		/// Offsets from a key's time slot: -2 reaches the previous key's time and 1 the key's own
		/// angle.
		/// </summary>
		protected const int PREV_FRAME_TIME = -2;
		protected const int FRAME_VALUE = 1;

		internal int boneIndex;
		internal float[] frames;

		public RotateTimeline (int frameCount)
			: base(frameCount) {
			// Two floats per key, time then angle.
			frames = new float[frameCount << 1];
		}

		/// <summary>Sets the bone index that is rotated by this timeline.</summary>
		public int BoneIndex {
			get {
				return boneIndex;
			}
            set
            {
                boneIndex = value;
            }
		}

		/// <summary>The time and angle of the key map. Even numbered entries are the times. Odd numbered entries are
		/// the angles.</summary>
		public float[] Frames {
			get {
				return frames;
			}
            set
            {
                frames = value;
            }
		}

		/// <summary>Sets the time and angle of the specified keyframe.</summary>
		public void SetFrame (int frameIndex, float time, float angle) {
			frameIndex *= 2;
			frames[frameIndex] = time;
			frames[frameIndex + 1] = angle;
		}

		/// <seealso cref="Timeline.apply" />
		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];
			float amount;

			if (time >= frames[frames.Length - 2]) { // Time is after last frame.
				// The target is the setup rotation plus the last angle, and the gap to the current
				// rotation is wrapped. For example, setup 0, key 350 and current 0 give 350, which
				// wraps to -10, and alpha 0.5 turns the bone by -5.
				amount = bone.data.rotation + frames[frames.Length - 1] - bone.rotation;
				while (amount > 180)
					amount -= 360;
				while (amount < -180)
					amount += 360;

				bone.rotation += amount * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 2);
			// frameIndex points at the next key's time, so the previous key's angle sits one slot
			// before it and that key's time two slots before.
			float prevRotation = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// Fraction of the way from the previous key to the next, e.g. keys at 1 and 2 with
			// time 1.25 give 1 - (-0.75 / -1) = 0.25. It is clamped to 0..1 and then eased by the
			// curve of the previous key.
			float percent = 1 - (time - frameTime) / (frames[frameIndex + PREV_FRAME_TIME] - frameTime);
			percent = GetCurvePercent(frameIndex / 2 - 1, percent < 0 ? 0 : (percent > 1 ? 1 : percent));

			// The keyed step is wrapped first so interpolation goes the short way. The blended
			// result is then wrapped again against the bone's current rotation.
			amount = frames[frameIndex + FRAME_VALUE] - prevRotation;
			while (amount > 180)
				amount -= 360;
			while (amount < -180)
				amount += 360;

			amount = bone.data.rotation + (prevRotation + amount * percent) - bone.rotation;
			while (amount > 180)
				amount -= 360;
			while (amount < -180)
				amount += 360;
			bone.rotation += amount * alpha;
		}
	}
}
