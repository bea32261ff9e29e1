/*
 * Stand-in for Unity's Transform and RectTransform: a parent/child hierarchy with local and world
 * position, rotation and scale, Euler angles, LookAt, Rotate, RotateAround and Translate.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!Engine.loading && !wasActive && isActive) Engine.Activate(gameObject);
			if (!Engine.loading && wasActive && !isActive) Engine.Deactivate(gameObject);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		/// <summary>
		/// This stub builds lossyScale as the componentwise product of the local scales up the
		/// chain and ignores rotation, and TransformPoint and InverseTransformPoint apply that one
		/// scale with the world rotation. Unity composes full matrices, so under a rotated parent
		/// with non-uniform scale its lossyScale and transformed points differ from these.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 target)
		{
			Vector3 dir = target - position;
			if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
	}

	/// <summary>The transform of a UI object; the anchored position is its local x and y here.</summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
