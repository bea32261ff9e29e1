/*
 * Stand-ins for input, the camera, plain 3D and 2D physics and the navigation agent:
 * - Input holds what the host sets (mouse, a single touch while the button is held, two touches while
 *   a pinch lasts, keys, wheel).
 * - Camera projects straight from its position along its forward axis, unitsPerPixel per pixel.
 * - Physics.Raycast and OverlapSphere test the world-space boxes of active colliders.
 * - Rigidbody2D falls by Physics2D.gravity, rests on solid BoxCollider2D tops, and trigger boxes send
 *   OnTriggerEnter2D / Stay2D / Exit2D to the scripts on both objects.
 * - NavMeshAgent walks in a straight line toward its destination at speed units per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Input holds what the host sets until EndFrame, which clears the one-frame press, keys and
	/// scroll and keeps the current pointer and fingers as the base for the next deltas. The
	/// physics queries, Physics2D.Step and NavMeshAgent.StepAll find their objects through
	/// FindObjectsOfType, so only components on active objects take part.
	/// </summary>
	public enum KeyCode { None, Escape, Space, Return }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static Vector3 lastMouse;
		static bool button, buttonDown;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static float scroll;
		static Vector2[] fingers = new Vector2[0], lastFingers = new Vector2[0];

		/// <summary>The host: moves the pointer, and presses or lets go of the button (a finger on the phone).</summary>
		public static void SetMouse(Vector3 position, bool? pressed)
		{
			mousePosition = position;
			if (pressed == true && !button) buttonDown = true;
			if (pressed.HasValue) button = pressed.Value;
		}
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void Scroll(float amount) { scroll = amount; }
		/// <summary>The host: fingers on the screen at these points (none lifts them).</summary>
		public static void SetTouches(params Vector2[] points)
		{
			if (points.Length != fingers.Length) lastFingers = points;
			fingers = points;
		}

		public static bool GetMouseButton(int b) { return b == 0 && button; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Any other axis name reads 0 here, whereas Unity reads the input for defined axes and
		/// throws an ArgumentException for unknown names.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Mouse ScrollWheel" ? scroll : 0f; }
		/// <summary>
		/// Lifting the button or the fingers drops the count to 0 at once, so no touch is ever
		/// reported as Ended. Fingers never report Began either, because a change in finger count
		/// resets lastFingers, which makes the first delta zero.
		/// </summary>
		public static int touchCount { get { return fingers.Length > 0 ? fingers.Length : button ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (fingers.Length > 0)
			{
				Vector2 moved = fingers[index] - lastFingers[index];
				return new Touch { position = fingers[index], deltaPosition = moved, phase = moved.magnitude > 0.01f ? TouchPhase.Moved : TouchPhase.Stationary };
			}
			Vector2 delta = mousePosition - lastMouse;
			return new Touch
			{
				position = mousePosition,
				deltaPosition = delta,
				phase = buttonDown ? TouchPhase.Began : delta.magnitude > 0.01f ? TouchPhase.Moved : TouchPhase.Stationary
			};
		}

		internal static void EndFrame()
		{
			buttonDown = false;
			keysDown.Clear();
			scroll = 0;
			lastMouse = mousePosition;
			lastFingers = fingers;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float d) { return origin + direction * d; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	public class Camera : Behaviour
	{
		public float unitsPerPixel = 0.01f;
		public TransparencySortMode transparencySortMode;
		public Rendering.OpaqueSortMode opaqueSortMode;

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.enabled); }
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			return new Ray(Origin(screen), transform.forward);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen) { return Origin(screen) + transform.forward * screen.z; }

		Vector3 Origin(Vector3 screen)
		{
			return transform.position + transform.right * ((screen.x - Screen.width / 2f) * unitsPerPixel)
				+ transform.up * ((screen.y - Screen.height / 2f) * unitsPerPixel);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world-space axis-aligned box around the collider's (rotated, scaled) box.</summary>
		internal void Box(out Vector3 min, out Vector3 max)
		{
			Vector3 size = this is BoxCollider b ? b.size : Vector3.one;
			Vector3 center = this is BoxCollider bc ? bc.center : Vector3.zero;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2);
				Vector3 w = transform.TransformPoint(corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Active() { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled); }

		/// <summary>
		/// Unlike Unity, a box that contains the ray's origin is hit at distance 0, and colliders
		/// on the Ignore Raycast layer are not skipped.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Active())
			{
				c.Box(out Vector3 min, out Vector3 max);
				if (Slab(ray, min, max, out float t) && t < best)
				{
					best = t;
					hit = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
				}
			}
			return hit.collider != null;
		}

		static bool Slab(Ray ray, Vector3 min, Vector3 max, out float t)
		{
			float tmin = 0, tmax = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { t = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			t = tmin;
			return tmin <= tmax;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Active().Where(c =>
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) return false;
				c.Box(out Vector3 min, out Vector3 max);
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				return Vector3.Distance(nearest, position) <= radius;
			}).ToArray();
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 Size { get { return new Vector2(1, 1); } }
		internal void Box(out Vector2 min, out Vector2 max)
		{
			Vector3 s = transform.lossyScale;
			Vector2 half = new Vector2(Math.Abs(Size.x * s.x) / 2, Math.Abs(Size.y * s.y) / 2);
			Vector2 c = (Vector2)transform.position + offset;
			min = c - half;
			max = c + half;
		}
		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb) return rb;
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 Size { get { return size; } }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public Vector2 centerOfMass;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		/// <summary>A force acts for one physics step of 0.02 s, as ForceMode2D.Force does.</summary>
		public void AddForce(Vector2 force) { velocity += force / mass * 0.02f; }
		/// <summary>
		/// Divides by mass, whereas Unity divides torque by the body's rotational inertia.
		/// </summary>
		public void AddTorque(float torque) { angularVelocity += torque / mass * 0.02f; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				Vector2 before = rb.position;
				rb.velocity += gravity * dt;
				rb.position = before + rb.velocity * dt;
				Collider2D own = rb.GetComponent<Collider2D>();
				if (own == null || own.isTrigger || rb.velocity.y > 0) continue;
				own.Box(out Vector2 min, out Vector2 max);
				float bottomBefore = min.y - (rb.position.y - before.y);
				foreach (Collider2D floor in colliders)
				{
					if (floor.isTrigger || floor.Body == rb) continue;
					floor.Box(out Vector2 fmin, out Vector2 fmax);
					if (max.x <= fmin.x || min.x >= fmax.x) continue;
					if (bottomBefore >= fmax.y - 1e-4f && min.y < fmax.y)
					{
						rb.position = new Vector2(rb.position.x, rb.position.y + (fmax.y - min.y));
						rb.velocity = Vector2.zero;
						break;
					}
				}
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.Body == null && b.Body == null) continue;
					a.Box(out Vector2 amin, out Vector2 amax);
					b.Box(out Vector2 bmin, out Vector2 bmax);
					if (amax.x < bmin.x || bmax.x < amin.x || amax.y < bmin.y || bmax.y < amin.y) continue;
					now.Add((a, b));
				}
			foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching) if (!now.Contains(pair) && pair.Item1 && pair.Item2) Send(pair, "OnTriggerExit2D");
			touching = now;
		}

		static void Send((Collider2D, Collider2D) pair, string message)
		{
			foreach (Component c in pair.Item1.gameObject.GetComponents<MonoBehaviour>())
				if (pair.Item1.gameObject.activeInHierarchy) Engine.Call(c, message, pair.Item2);
			foreach (Component c in pair.Item2.gameObject.GetComponents<MonoBehaviour>())
				if (pair.Item2.gameObject.activeInHierarchy) Engine.Call(c, message, pair.Item1);
		}
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		/// <summary>
		/// Never read: the agent moves at full speed at once, whereas Unity speeds up at this rate.
		/// </summary>
		public float acceleration = 8;
		public Vector3 destination;
		bool hasPath;
		Vector3 lastMove;

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasPath = true;
			return true;
		}

		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }
		public Vector3 velocity { get { return lastMove; } }

		internal static void StepAll(float dt)
		{
			foreach (NavMeshAgent a in Object.FindObjectsOfType<NavMeshAgent>())
			{
				a.lastMove = Vector3.zero;
				if (!a.enabled || !a.hasPath) continue;
				Vector3 before = a.transform.position;
				a.transform.position = Vector3.MoveTowards(before, a.destination, a.speed * dt);
				a.lastMove = (a.transform.position - before) / dt;
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		/// <summary>Set by the host when the pointer is over a panel; the scene has no UI raycaster.</summary>
		public static bool pointerOverUI;
		static readonly EventSystem instance = new EventSystem();
		public static EventSystem current { get { return instance; } }
		public bool IsPointerOverGameObject() { return pointerOverUI; }
	}
}
