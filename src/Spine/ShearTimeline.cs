/*
 * Animates a bone's shear from [time, x, y] keyframes: it adds the keyed angles to the bone's
 * setup shear and blends toward that sum by alpha.
 */
namespace Spine {
	public class ShearTimeline : TranslateTimeline {
		public ShearTimeline (int frameCount)
            : base(frameCount) {
		}

		override public void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha) {
			float[] frames = this.frames;
			if (time < frames[0]) return; // Time is before first frame.

			Bone bone = skeleton.bones.Items[boneIndex];
			if (time >= frames[frames.Length - 3]) { // Time is after last frame.
				// Shear is additive, unlike scale: a setup value of 10 plus a key of 5 gives a
				// target of 15, which is reached fully when alpha is 1.
				bone.shearX += (bone.data.shearX + frames[frames.Length - 2] - bone.shearX) * alpha;
				bone.shearY += (bone.data.shearY + frames[frames.Length - 1] - bone.shearY) * alpha;
				return;
			}

			// Interpolate between the previous frame and the current frame.
			int frameIndex = Animation.binarySearch(frames, time, 3);
			float prevFrameX = frames[frameIndex - 2];
			float prevFrameY = frames[frameIndex - 1];
			float frameTime = frames[frameIndex];
			// percent runs from 0 at the previous key to 1 at the next key, then goes through the
			// previous key's curve.
			float percent = GetCurvePercent(frameIndex / 3 - 1,
				1 - (time - frameTime) / (frames[frameIndex - 3] - frameTime));

			bone.shearX += (bone.data.shearX + (prevFrameX + (frames[frameIndex + 1] - prevFrameX) * percent) - bone.shearX) * alpha;
			bone.shearY += (bone.data.shearY + (prevFrameY + (frames[frameIndex + 2] - prevFrameY) * percent) - bone.shearY) * alpha;
		}
	}
}
