/*
 * Animates a bone's scale from keyframes stored as [time, x, y] triples: it multiplies each keyed
 * value by the bone's setup scale, then blends toward the result by alpha.
 */
namespace Spine {
	public class ScaleTimeline : TranslateTimeline {
		public ScaleTimeline (int frameCount)
            : base(frameCount) {
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				// The target is the setup scale times the last keyed value, approached by alpha:
				// current 1, setup 1, key 2 and alpha 0.5 give 1.5.
				bone.scaleX += (bone.data.scaleX * frames[frames.Length - 2] - bone.scaleX) * alpha;
				bone.scaleY += (bone.data.scaleY * frames[frames.Length - 1] - bone.scaleY) * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 3);
			float prevFrameX = frames[frameIndex - 2];
			float prevFrameY = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// frameIndex points at the next key's time, and the previous key starts three entries
			// earlier; keys at times 1 and 2 with time 1.25 give 1 - (-0.75 / -1) = 0.25, which
			// the previous key's curve then eases.
			float percent = GetCurvePercent(frameIndex / 3 - 1,
				1 - (time - frameTime) / (frames[frameIndex - 3] - frameTime));

			bone.scaleX += (bone.data.scaleX * (prevFrameX + (frames[frameIndex + 1] - prevFrameX) * percent) - bone.scaleX) * alpha;
			bone.scaleY += (bone.data.scaleY * (prevFrameY + (frames[frameIndex + 2] - prevFrameY) * percent) - bone.scaleY) * alpha;
		}
	}
}
