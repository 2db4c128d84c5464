// A stand-in for the Unity engine, not Unity itself: the player loop that steps frames of 1/50 s,
// a small 2D physics without gravity, input set by the host, levels and quitting.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The host registers its levels, loads one, keeps its prefabs out of it, sets input and steps frames.
	public static class PlayerLoop
	{
		public static Dictionary<string, System.Action> levels = new Dictionary<string, System.Action>();
		internal static List<GameObject> scene = new List<GameObject>();
		internal static bool building;
		internal static string levelToLoad;
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, float time)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		static Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		// Destroys the level's objects and builds the named one; Awake then runs for its active objects in the order they were made.
		public static void Load(string level)
		{
			foreach (var go in scene.ToArray())
				Remove(go);
			building = true;
			levels[level]();
			building = false;
			foreach (var go in scene.ToArray())
				if (go.activeInHierarchy)
					go.Awake();
		}

		// A prefab is kept out of the level: never run, found or touched by physics.
		public static void Prefab(GameObject go)
		{
			foreach (var t in go.transform.Descendants())
				scene.Remove(t.gameObject);
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.time = Time.frameCount * Time.deltaTime;
			Each("Start");
			Each("FixedUpdate");
			Step();
			Each("Update");
			iTween.Step();
			foreach (var i in invokes.ToArray())
				if (Due(i.time) && invokes.Remove(i) && i.owner)
					Send(i.owner, i.method);
			foreach (var c in coroutines.ToArray())
				if (Due(c.time) && coroutines.Remove(c) && c.owner)
					Resume(c.owner, c.routine);
			Each("LateUpdate");
			foreach (var d in destroys.ToArray())
				if (Due(d.time) && destroys.Remove(d))
					Remove(d.obj);
			Input.keysDown.Clear();
			Input.buttonsDown.Clear();
			var level = levelToLoad;
			levelToLoad = null;
			if (level != null)
				Load(level);
		}

		static bool Due(float time) => time <= Time.time + 0.001f;

		// Start goes once to each enabled behaviour before its first update; disabled ones and inactive objects get nothing.
		static void Each(string message)
		{
			for (int i = 0; i < scene.Count; i++)
				for (int j = 0; j < scene[i].components.Count; j++)
					if (scene[i].components[j] is MonoBehaviour b && b.enabled && b.awoken && b.started != (message == "Start") && b.gameObject.activeInHierarchy)
					{
						b.started = true;
						Send(b, message);
					}
		}

		// Messages are found by name, private or public, on the script's own class.
		internal static object Send(Component c, string message, params object[] args)
		{
			var key = (c.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
				messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				return method?.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
				return null;
			}
		}

		// As Unity does, an error in a script is logged and the game goes on.
		static void Log(System.Exception e) => System.Console.Error.WriteLine(e);

		// A coroutine goes on when its WaitForSeconds has passed, or next frame.
		internal static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
					coroutines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2)));
			}
			catch (System.Exception e)
			{
				Log(e);
			}
		}

		static void Remove(Object obj)
		{
			if (obj is Component component)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
			}
			if (obj is not GameObject go)
				return;
			go.transform.parentField?.children.Remove(go.transform);
			foreach (var t in go.transform.Descendants())
			{
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(c => c.destroyed = true);
				scene.Remove(t.gameObject);
			}
		}

		// Forces, drag and torque; then the hinges, the correction shared by inverse mass; then collisions.
		static void Step()
		{
			var bodies = Object.FindObjectsOfType<Rigidbody2D>();
			var start = new Vector2[bodies.Length];
			float dt = Time.deltaTime;
			for (int i = 0; i < bodies.Length; i++)
			{
				var b = bodies[i];
				start[i] = b.transform.position;
				b.velocity = (b.velocity + b.force * (dt / b.mass)) * (1 / (1 + b.drag * dt));
				b.angularVelocity += b.torque / b.mass * Mathf.Rad2Deg * dt;
				(b.force, b.torque) = (Vector2.zero, 0);
				b.transform.position += (Vector3)(b.velocity * dt);
				b.transform.Rotate(Vector3.forward, b.angularVelocity * dt);
			}
			var joints = Object.FindObjectsOfType<HingeJoint2D>();
			for (int pass = 0; pass < 4; pass++)
				foreach (var j in joints)
				{
					Rigidbody2D a = j.rigidbody2D, b = j.connectedBody;
					if (!j.enabled || !a || !b || !b.gameObject.activeInHierarchy)
						continue;
					Vector2 d = b.transform.position - a.transform.position;
					float distance = d.magnitude, reach = j.anchor.magnitude + j.connectedAnchor.magnitude;
					if (distance <= reach)
						continue;
					var move = d * ((distance - reach) / distance / (1 / a.mass + 1 / b.mass));
					a.transform.position += (Vector3)(move / a.mass);
					b.transform.position -= (Vector3)(move / b.mass);
				}
			for (int i = 0; i < bodies.Length; i++)
				bodies[i].velocity = ((Vector2)bodies[i].transform.position - start[i]) / dt;
			Collide();
		}

		// OnCollisionEnter2D goes to both objects when two colliders' bounds begin to overlap.
		static void Collide()
		{
			var colliders = System.Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c => c.enabled && !c.isTrigger);
			var bounds = System.Array.ConvertAll(colliders, c => c.bounds);
			var moving = System.Array.ConvertAll(colliders, c => (bool)c.rigidbody2D);
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (!moving[i] && !moving[j] || ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer)))
						continue;
					Bounds p = bounds[i], q = bounds[j];
					var min = new Vector2(System.Math.Max(p.min.x, q.min.x), System.Math.Max(p.min.y, q.min.y));
					var max = new Vector2(System.Math.Min(p.max.x, q.max.x), System.Math.Min(p.max.y, q.max.y));
					if (min.x > max.x || min.y > max.y || !now.Add((a, b)) || touching.Contains((a, b)))
						continue;
					var point = (min + max) / 2;
					Tell(a, b, point);
					Tell(b, a, point);
				}
			touching = now;
		}

		static void Tell(Collider2D self, Collider2D other, Vector2 point)
		{
			var collision = new Collision2D { rigidbody = other.rigidbody2D, gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { point = point } } };
			foreach (var c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour)
					Send(c, "OnCollisionEnter2D", collision);
		}
	}

	public static class Time
	{
		public const float deltaTime = 1f / 50;
		public static float time;
		public static int frameCount;
	}

	// Set by the host: keys and mouse buttons pressed this frame, the axes, the mouse in pixels.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static HashSet<int> buttonsDown = new HashSet<int>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
		public static float GetAxis(string axis) => axes.TryGetValue(axis, out var value) ? value : 0;
	}

	public static class Application
	{
		public static bool hasQuit;
		public static void Quit() => hasQuit = true;
		public static void LoadLevel(string name) => PlayerLoop.levelToLoad = name;
	}

	// The project's layer names, set by the host as Unity's project settings are.
	public struct LayerMask
	{
		public static List<string> names = new List<string> { "Default" };
		public static int NameToLayer(string name) => names.IndexOf(name);
	}

	public static class Physics2D
	{
		public static void IgnoreLayerCollision(int a, int b)
		{
			PlayerLoop.ignoredLayers.Add((a, b));
			PlayerLoop.ignoredLayers.Add((b, a));
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => System.Array.FindAll(Object.FindObjectsOfType<Collider2D>(), c =>
		{
			var b = c.bounds;
			float x = System.Math.Max(System.Math.Max(b.min.x - point.x, point.x - b.max.x), 0);
			float y = System.Math.Max(System.Math.Max(b.min.y - point.y, point.y - b.max.y), 0);
			return x * x + y * y <= radius * radius;
		});
	}
}
