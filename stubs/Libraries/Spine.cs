/*
 * Stand-in for the remainder of the Spine runtime that ctrl.cs, ScaleTimeline.cs and ShearTimeline.cs
 * call (the Spine runtime is outside code and is not served): skeleton, bones, slots, the timeline
 * bases with linear curves, and SkeletonAnimation.skeleton with the SetColor(Color) extension.
 */
using System;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[0];
		public int Count;
		public void Add(T item)
		{
			if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Count * 2));
			Items[Count++] = item;
		}
	}

	public class Event
	{
		public string name;
	}

	public class BoneData
	{
		public string name;
		public float x, y, scaleX = 1, scaleY = 1, shearX, shearY;
		public BoneData(string name) { this.name = name; }
	}

	public class Bone
	{
		public BoneData data;
		public float x, y, scaleX, scaleY, shearX, shearY;
		public Bone(BoneData data)
		{
			this.data = data;
			x = data.x; y = data.y; scaleX = data.scaleX; scaleY = data.scaleY; shearX = data.shearX; shearY = data.shearY;
		}
	}

	public class Slot
	{
		public string name;
		public float r = 1, g = 1, b = 1, a = 1;
		public Slot(string name) { this.name = name; }
	}

	public class Skeleton
	{
		public ExposedList<Bone> bones = new ExposedList<Bone>();
		public ExposedList<Slot> slots = new ExposedList<Slot>();
		public Slot FindSlot(string slotName)
		{
			for (int i = 0; i < slots.Count; i++) if (slots.Items[i].name == slotName) return slots.Items[i];
			return null;
		}
	}

	public static class Animation
	{
		/// <summary>Index of the first key time above target, in frames laid out step entries per key.</summary>
		public static int binarySearch(float[] values, float target, int step)
		{
			int low = 0, high = values.Length / step - 1;
			while (low < high)
			{
				int mid = (low + high) / 2;
				if (values[mid * step] <= target) low = mid + 1;
				else high = mid;
			}
			return low * step;
		}
	}

	public abstract class CurveTimeline
	{
		protected CurveTimeline(int frameCount) { }
		/// <summary>Linear: no curve is set on these timelines.</summary>
		public float GetCurvePercent(int frameIndex, float percent) { return Math.Max(0f, Math.Min(1f, percent)); }
		public abstract void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha);
	}

	/// <summary>Moves a bone from [time, x, y] keys; the scale and shear timelines derive from it.</summary>
	public class TranslateTimeline : CurveTimeline
	{
		public float[] frames;
		public int boneIndex;
		public TranslateTimeline(int frameCount) : base(frameCount) { frames = new float[frameCount * 3]; }

		public override void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> firedEvents, float alpha)
		{
			if (time < frames[0]) return;
			Bone bone = skeleton.bones.Items[boneIndex];
			float x, y;
			if (time >= frames[frames.Length - 3]) { x = frames[frames.Length - 2]; y = frames[frames.Length - 1]; }
			else
			{
				int next = Animation.binarySearch(frames, time, 3);
				float percent = GetCurvePercent(next / 3 - 1, (time - frames[next - 3]) / (frames[next] - frames[next - 3]));
				x = frames[next - 2] + (frames[next + 1] - frames[next - 2]) * percent;
				y = frames[next - 1] + (frames[next + 2] - frames[next - 1]) * percent;
			}
			bone.x += (bone.data.x + x - bone.x) * alpha;
			bone.y += (bone.data.y + y - bone.y) * alpha;
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public Skeleton skeleton;
	}

	public static class SkeletonExtensions
	{
		public static void SetColor(this Slot slot, UnityEngine.Color color)
		{
			slot.r = color.r; slot.g = color.g; slot.b = color.b; slot.a = color.a;
		}
	}
}
