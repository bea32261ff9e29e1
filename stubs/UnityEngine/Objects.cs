/*
 * Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
 * MonoBehaviour. Objects live in one world (Engine), components get Unity's serializer defaults,
 * Instantiate deep-copies with references remapped to the clones, Destroy takes effect at the end of
 * the frame and a destroyed object compares equal to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps every GameObject in Engine's shared list, with its Transform always first among its
	/// components. AddComponent fills empty serialized fields through Serializer before waking the
	/// new component. Cloner first builds the whole copy tree, recording each original-to-clone
	/// pair, and only then copies serialized fields, so references between copied objects can point
	/// at their clones. Engine.loading stays set during the copy so nothing wakes halfway, and
	/// activation runs once the copy is complete.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Cloner.Clone(original, null);
			Transform t = clone is GameObject g ? g.transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.Later(t, () => Destroy(obj)); }

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			bool rect = types.Contains(typeof(RectTransform));
			Transform t = rect ? new RectTransform() : new Transform();
			t.gameObject = this;
			components.Add(t);
			Engine.objects.Add(this);
			foreach (Type type in types) if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == selfActive) return;
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			if (was && !now) Engine.Deactivate(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (transform is RectTransform) return transform;
				RectTransform rt = new RectTransform();
				rt.CopyFrom(transform);
				rt.gameObject = this;
				components[0] = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Serializer.ApplyDefaults(c);
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(req.type) == null) AddComponent(req.type);
			if (activeInHierarchy && !Engine.loading) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(transform, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children.ToList()) Collect(child, list, includeInactive);
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.CompareTag(t); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		internal bool awakened;
		/// <summary>What an engine component does when its object first becomes active.</summary>
		internal virtual void Awaken() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (gameObject != null && gameObject.activeInHierarchy && !Engine.loading)
				{
					if (value) { Engine.Wake(this); }
					else Engine.Call(this, "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Method(GetType(), methodName, 0);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
		}
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Unity's serializer: what a scene gives the serialized fields of a new component, and
	/// what Instantiate copies. The host's scene code walks the same fields.</summary>
	public static class Serializer
	{
		/// <summary>
		/// The name test also skips the backing fields of auto-properties marked [field:
		/// SerializeField], which Unity does serialize.
		/// </summary>
		public static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& !f.Name.Contains("<"))
						yield return f;
		}

		public static bool IsPlainSerializable(Type t)
		{
			// Structs are left out, so CopyValue copies a serializable struct as one value and any
			// list or class inside it stays shared with the original, whereas Unity serializes
			// such structs field by field.
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
				&& !t.IsArray && !t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null;
		}

		internal static void ApplyDefaults(object target, int depth = 0)
		{
			if (depth > 7) return;
			Type type = target.GetType();
			if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine")) return;
			foreach (FieldInfo f in Fields(type))
			{
				if (f.GetValue(target) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(target, "");
				else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
				else if (IsPlainSerializable(ft))
				{
					object inner = Activator.CreateInstance(ft);
					ApplyDefaults(inner, depth + 1);
					f.SetValue(target, inner);
				}
			}
		}
	}

	/// <summary>Instantiate: copies a GameObject with its children and components and points
	/// references into the original at their clones.</summary>
	internal static class Cloner
	{
		public static Object Clone(Object original, Transform parent)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasLoading = Engine.loading;
			Engine.loading = true;
			GameObject copy = CopyObject(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
			{
				if (!(pair.Key is Component from) || from is Transform) continue;
				foreach (FieldInfo f in Serializer.Fields(from.GetType()))
					f.SetValue(pair.Value, CopyValue(f.GetValue(from), map, 0));
				if (from is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
			}
			if (parent != null) copy.transform.SetParent(parent, false);
			Engine.loading = wasLoading;
			if (!wasLoading && copy.activeInHierarchy) Engine.Activate(copy);
			return map[original];
		}

		static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.selfActive = source.selfActive;
			copy.transform.CopyFrom(source.transform);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children.ToList())
			{
				GameObject childCopy = CopyObject(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array src = (Array)value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth), i);
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) dst.Add(CopyValue(item, map, depth));
				return dst;
			}
			if (Serializer.IsPlainSerializable(t) && depth < 8)
			{
				object dst = Activator.CreateInstance(t);
				foreach (FieldInfo f in Serializer.Fields(t)) f.SetValue(dst, CopyValue(f.GetValue(value), map, depth + 1));
				return dst;
			}
			return value;
		}
	}
}
