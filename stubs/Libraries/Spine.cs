/*
 * Stand-in for the remainder of the Spine runtime that ctrl.cs, ScaleTimeline.cs and ShearTimeline.cs
 * call (the Spine runtime is outside code and is not served): skeleton, bones, slots, the timeline
 * bases with linear curves, an animation of timelines, and SkeletonAnimation, which applies its
 * animation to its skeleton each frame, looping, with the SetColor(Color) extension.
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

	public class Animation
	{
		public readonly ExposedList<CurveTimeline> timelines = new ExposedList<CurveTimeline>();
		public float duration;

		/// <summary>Applies every timeline at a time; a looping animation starts over after its duration.</summary>
		public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha)
		{
			if (loop && duration != 0)
			{
				time %= duration;
				if (lastTime > 0) lastTime %= duration;
			}
			for (int i = 0; i < timelines.Count; i++) timelines.Items[i].Apply(skeleton, lastTime, time, events, alpha);
		}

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

	/// <summary>Keys laid out as [time, x, y]; the scale and shear timelines derive from it.</summary>
	public abstract class TranslateTimeline : CurveTimeline
	{
		public float[] frames;
		public int boneIndex;
		public TranslateTimeline(int frameCount) : base(frameCount) { frames = new float[frameCount * 3]; }
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public Skeleton skeleton;
		public Animation animation;
		float time;

		void Update()
		{
			if (animation == null) return;
			float lastTime = time;
			time += UnityEngine.Time.deltaTime;
			animation.Apply(skeleton, lastTime, time, true, null, 1);
		}
	}

	public static class SkeletonExtensions
	{
		public static void SetColor(this Slot slot, UnityEngine.Color color)
		{
			slot.r = color.r; slot.g = color.g; slot.b = color.b; slot.a = color.a;
		}
	}
}
