/*
 * Helpers for the scene code: objects, prefabs, placeholders (blank sprites, clips, materials),
 * and the filling of every reference a script leaves unassigned with a blank object of the
 * field's type, as the scene's own blank panels and texts were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
	/// <summary>The panels the screen command lists, in scene order.</summary>
	public static readonly List<GameObject> panels = new List<GameObject>();
	static readonly List<GameObject> prefabs = new List<GameObject>();
	static readonly Dictionary<string, string> textPanels = new Dictionary<string, string>();

	public static void Register()
	{
		Engine.scenes["sn1"] = BuildMain;
		Engine.scenes["newgame"] = BuildNewGame;
	}

	static void BuildNewGame()
	{
		Obj("newGame").AddComponent<newGame>();
	}

	/// <summary>Strings that the game shows as the scene holds them, held already shaped as every other label is.</summary>
	static string[] Shaped(params string[] words)
	{
		return words.Select(System.Collections.Fa.faConvert).ToArray();
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		g.transform.position = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	static GameObject UI(string name, Transform parent, bool active = true)
	{
		GameObject g = new GameObject(name, typeof(RectTransform));
		g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = UI(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static GameObject Panel(string name, Transform parent, bool active = false)
	{
		GameObject g = UI(name, parent, active);
		panels.Add(g);
		return g;
	}

	static GameObject Prefab(GameObject g)
	{
		prefabs.Add(g);
		return g;
	}

	static T[] Blanks<T>(int count, string name) where T : UnityEngine.Object, new()
	{
		return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
	}

	static T[] Children<T>(int count, string name, Transform parent, bool active = true) where T : Component
	{
		return Enumerable.Range(0, count).Select(i => { GameObject g = UI(name + i, parent, active); return typeof(T) == typeof(RectTransform) ? (T)(Component)g.transform : g.AddComponent<T>(); }).ToArray();
	}

	static GameObject[] Objects(int count, string name, Transform parent, bool active, bool panel = false)
	{
		return Enumerable.Range(0, count).Select(i => panel ? Panel(name + i, parent, active) : UI(name + i, parent, active)).ToArray();
	}

	static bool InPrefab(Transform t)
	{
		return prefabs.Contains(t.root.gameObject);
	}

	/// <summary>Gives every null object reference of the game's scripts a blank object of its type: a
	/// panel (inactive unless named in active) for a GameObject, a child object with the component for
	/// a component, a placeholder for a sprite, clip, material or mesh.</summary>
	static void FillBlanks(HashSet<string> active)
	{
		foreach (GameObject g in Engine.objects.ToList())
			foreach (Component c in g.GetComponents<MonoBehaviour>())
				if (c.GetType().Assembly == typeof(gameManager).Assembly)
					Fill(c, c, g.name, active, 0);
		foreach (GameObject p in prefabs) Engine.MakePrefab(p);
	}

	static void Fill(object target, Component owner, string prefix, HashSet<string> active, int depth)
	{
		if (depth > 4) return;
		List<FieldInfo> fields = Serializer.Fields(target.GetType()).OrderBy(f => f.FieldType == typeof(GameObject) ? 0 : 1).ToList();
		foreach (FieldInfo f in fields)
		{
			Type ft = f.FieldType;
			object value = f.GetValue(target);
			string name = prefix + "." + f.Name;
			if (typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.Assembly == typeof(GameObject).Assembly)
			{
				if (value == null || !(UnityEngine.Object)value) f.SetValue(target, Blank(ft, owner, name, f.Name, active));
			}
			else if (value != null && Serializer.IsPlainSerializable(ft))
				Fill(value, owner, name, active, depth + 1);
			else if (value is Array array && Serializer.IsPlainSerializable(ft.GetElementType()))
				for (int i = 0; i < array.Length; i++) if (array.GetValue(i) != null) Fill(array.GetValue(i), owner, name + "[" + i + "]", active, depth + 1);
		}
	}

	/// <summary>A text sits in the owner's panel whose field name begins its own (uiMachin_level in
	/// uiMachin), or in the panel that textPanels names.</summary>
	static Transform PanelFor(Component owner, string name, string field)
	{
		if (textPanels.TryGetValue(name, out string panelName)) return panels.First(p => p.name == panelName).transform;
		GameObject best = null;
		int bestLength = 0;
		foreach (GameObject p in panels.Where(p => p.transform.parent == owner.transform))
		{
			string pf = p.name.Substring(p.name.LastIndexOf('.') + 1);
			if (field.Length > pf.Length && field.StartsWith(pf) && pf.Length > bestLength) { best = p; bestLength = pf.Length; }
		}
		return best?.transform;
	}

	static UnityEngine.Object Blank(Type type, Component owner, string name, string field, HashSet<string> active)
	{
		if (type == typeof(GameObject))
		{
			GameObject g = UI(name, owner.transform, active.Contains(owner.GetType().Name + name.Substring(owner.name.Length)));
			if (!InPrefab(owner.transform)) panels.Add(g);
			return g;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			Transform parent = owner.transform;
			if (type == typeof(Text)) parent = PanelFor(owner, name, field) ?? parent;
			GameObject g = UI(name, parent);
			if (type == typeof(Transform) || type == typeof(RectTransform)) return g.transform;
			return g.AddComponent(type);
		}
		UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(type);
		blank.name = name;
		return blank;
	}
}
