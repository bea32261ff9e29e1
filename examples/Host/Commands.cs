/*
 * The host's typed commands, one event a line: what a UI button press, typing in a field, the
 * mouse, a key, the wheel and the passing of time do in the running game.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Filled once, on the first lookup, with every Component type from the game's assembly and
	/// from Unity's, keyed by simple name. A name that occurs in both keeps the Unity type, because
	/// that assembly is scanned second.
	/// </summary>
	static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

	static Type TypeNamed(string name)
	{
		if (types.Count == 0)
			foreach (Assembly a in new[] { typeof(gameManager).Assembly, typeof(GameObject).Assembly })
				foreach (Type t in a.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t)))
					types[t.Name] = t;
		// An unknown name throws here. Program's read loop catches it and prints it as an error
		// line, so the run goes on.
		if (!types.TryGetValue(name, out Type type)) throw new ArgumentException("no component type " + name);
		return type;
	}

	/// <summary>The i-th active component of a type, written Type or Type.i.</summary>
	public static Component Find(string spec, out string rest)
	{
		// Example: "Button.2.onClick" gives index 2 and rest "onClick". In "Text.text" the word
		// after the type is not a number, so index stays 0 and rest is "text".
		string[] parts = spec.Split('.');
		int index = 0;
		int next = 1;
		if (parts.Length > 1 && int.TryParse(parts[1], out int i)) { index = i; next = 2; }
		rest = string.Join(".", parts.Skip(next));
		Component[] found = UnityEngine.Object.FindObjectsOfType(TypeNamed(parts[0])).Cast<Component>().ToArray();
		// The index is zero-based, so with two active Buttons "Button.2" throws.
		if (index >= found.Length) throw new ArgumentException("no active " + parts[0] + " number " + index);
		return found[index];
	}

	static object Convert(string text, Type type)
	{
		// Enum names must match exactly. A bool is true only for "1" or "true" in any case, so
		// "yes" gives false. Every other type goes through ChangeType with the invariant culture,
		// so decimals are written with a dot.
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(bool)) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one line; false when the line ends the run.</summary>
	public static bool Execute(string line)
	{
		// Runs of spaces count as one separator. Blank lines and lines starting with # do nothing
		// and keep the run going.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		switch (words[0])
		{
			case "call":
				{
					// For "call Type.i.Method a b", the method is the first public instance one
					// with that name and as many parameters as there are words. Each word is
					// converted to its parameter's type. A missing method or a bad word throws out
					// of Execute. An exception inside the method is caught below, added to
					// Engine.errors and logged, and the run continues. A returned IEnumerator is
					// started as a coroutine on the target.
					Component target = Find(words[1], out string method);
					string[] args = words.Skip(2).ToArray();
					MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
						.First(x => x.Name == method && x.GetParameters().Length == args.Length);
					object[] values = m.GetParameters().Select((p, k) => Convert(args[k], p.ParameterType)).ToArray();
					try
					{
						object result = m.Invoke(target, values);
						if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
					}
					catch (TargetInvocationException e) { Engine.errors.Add(e.InnerException); Debug.LogError(e.InnerException.ToString()); }
					break;
				}
			case "set":
				{
					Component target = Find(words[1], out string member);
					// The value is the rest of the line rejoined with single spaces, so it can
					// hold spaces. A public field is tried first, then a property.
					string value = string.Join(" ", words.Skip(2));
					FieldInfo f = target.GetType().GetField(member);
					if (f != null) f.SetValue(target, Convert(value, f.FieldType));
					else { PropertyInfo p = target.GetType().GetProperty(member); p.SetValue(target, Convert(value, p.PropertyType)); }
					break;
				}
			case "wait":
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "mouse":
				{
					Vector3 at = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
					// With no fourth word the button state is passed as null. Any fourth word
					// other than "down" gives false.
					bool? pressed = words.Length > 3 ? words[3] == "down" : null;
					Input.SetMouse(at, pressed);
					break;
				}
			case "key":
				// Key names are matched ignoring case.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "scroll":
				Input.Scroll(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "pinch":
				{
					// Two fingers 200 pixels apart about the screen's centre move D pixels apart over ten frames.
					float d = float.Parse(words[1], CultureInfo.InvariantCulture);
					Vector2 centre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
					// k runs from 0 to 10, which makes eleven poses. For d = 100 the gap grows
					// 200, 210, ... 300, so at k = 10 the fingers sit 150 pixels either side of
					// the centre. One engine step follows each pose. The empty SetTouches call
					// afterwards lifts both fingers.
					for (int k = 0; k <= 10; k++)
					{
						Vector2 half = new Vector2((200 + d * k / 10) / 2, 0);
						Input.SetTouches(centre - half, centre + half);
						Engine.Step();
					}
					Input.SetTouches();
					break;
				}
			case "pause":
				Engine.Pause(true);
				Engine.Pause(false);
				break;
			case "screen":
				Device.output(Screen());
				break;
			case "quit":
				return false;
			default:
				throw new ArgumentException("unknown command: " + words[0]);
		}
		// The game itself can end the run: once Engine.quitRequested is set, the loop in Program
		// stops after this line.
		return !Engine.quitRequested;
	}

	/// <summary>What the screen shows: the active panels, each active text with its object's name, the buttons that are not interactable, the Spine bones.</summary>
	public static string Screen()
	{
		// The header holds the scene name and the game time, to one decimal with a dot.
		List<string> lines = new List<string> { "== screen (scene " + Engine.sceneName + ", " + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s) ==" };
		// The p && test skips panels that are missing or destroyed.
		foreach (GameObject panel in Scene.panels.Where(p => p && p.activeInHierarchy))
			lines.Add("panel " + panel.name);
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)))
			lines.Add("text " + text.name + ": " + text.text);
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => !b.interactable))
			lines.Add("disabled button " + button.name);
		foreach (Spine.Unity.SkeletonAnimation spine in UnityEngine.Object.FindObjectsOfType<Spine.Unity.SkeletonAnimation>())
			for (int i = 0; i < spine.skeleton.bones.Count; i++)
			{
				// Bones are read by index from Items, up to Count.
				Spine.Bone bone = spine.skeleton.bones.Items[i];
				lines.Add(string.Format(CultureInfo.InvariantCulture, "bone {0} scale {1:F2} {2:F2} shear {3:F2} {4:F2}", bone.data.name, bone.scaleX, bone.scaleY, bone.shearX, bone.shearY));
			}
		return string.Join("\n", lines);
	}
}
