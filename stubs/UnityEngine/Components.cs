/*
 * Stand-ins for the engine's device-side components. They record what they are asked (Animator
 * parameters, particles, sounds, colours, texture offsets, sorting orders) so that the host can
 * show it and the tests can read it back; nothing is drawn or played.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Texture : Object { }
	public class AudioClip : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material() { }
		public Material(Material source)
		{
			foreach (var c in source.colors) colors[c.Key] = c.Value;
			foreach (var o in source.offsets) offsets[o.Key] = o.Value;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { return offsets.TryGetValue(property, out Vector2 o) ? o : Vector2.zero; }
	}

	public class Renderer : Component
	{
		Material shared;
		bool instanced;
		public int sortingOrder;
		public bool enabled = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		/// <summary>As in Unity, the first read makes the renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { shared = shared == null ? new Material() : new Material(shared); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1;
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	/// <summary>Emits for duration seconds after Play (for ever when it loops, from activation when it
	/// plays on awake); its particles stay alive lifetime seconds after the emission ends.</summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop;
		public float duration = 1;
		public float lifetime = 1;
		public bool enableEmission = true;
		bool playing, played;
		float playStart, stopTime;

		internal override void Awaken() { if (playOnAwake) Play(); }
		public bool isPlaying { get { return playing && (loop || Time.time < playStart + duration); } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = played = true; playStart = Time.time; }
		public void Stop() { if (isPlaying) stopTime = Time.time; else if (playing) stopTime = playStart + duration; playing = false; }
		public bool IsAlive(bool withChildren)
		{
			if (!played) return false;
			if (playing) return loop || Time.time < playStart + duration + lifetime;
			return Time.time < stopTime + lifetime;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public AudioClip lastPlayed;
		public void Play() { isPlaying = true; lastPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { lastPlayed = c; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public enum TransparencySortMode { Default, Perspective, Orthographic }
}

namespace UnityEngine.Rendering
{
	public enum OpaqueSortMode { Default, FrontToBack, NoDistanceSort }
}

namespace UnityEngine.Networking
{
	/// <summary>Only the namespace is named by the game; nothing in it is called.</summary>
	internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
	/// <summary>Only the namespace is named by the game; nothing in it is called.</summary>
	internal static class NamespaceMarker { }
}
