// A stand-in for the Unity engine, not Unity itself: objects, components, the transform hierarchy,
// Instantiate and Destroy, as the game's scripts use them. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		public string name;
		[System.NonSerialized] internal bool destroyed;

		static bool Alive(Object o) => o is not null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, (position, rotation));

		// Takes effect at the end of the frame, or after the delay.
		public static void Destroy(Object obj, float delay = 0) => PlayerLoop.destroys.Add((obj, Time.time + delay));

		public static T[] FindObjectsOfType<T>() where T : Component
		{
			var found = new List<T>();
			foreach (var go in PlayerLoop.scene)
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is T t)
							found.Add(t);
			return found.ToArray();
		}

		// Copies the hierarchy, fields and lists included; references into it point at the copy.
		static Object Clone(Object original, (Vector3, Quaternion)? place)
		{
			var root = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			var made = new List<GameObject>();
			MakeCopies(root, map, made);
			// Unlike Unity, whose copies get only serialized fields, every instance field is
			// copied here, private ones too, unless it is marked NonSerialized.
			foreach (var pair in map)
				for (var type = pair.Key.GetType(); type != null; type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!field.IsDefined(typeof(System.NonSerializedAttribute)))
							field.SetValue(pair.Value, Map(field.GetValue(pair.Key), map));
			var copy = made[0].transform;
			copy.parentField = null;
			(copy.position, copy.rotation) = place ?? (root.transform.position, root.transform.rotation);
			foreach (var go in made)
				if (go.activeInHierarchy)
					go.Awake();
			return (Object)map[original];
		}

		static void MakeCopies(GameObject go, Dictionary<object, object> map, List<GameObject> made)
		{
			var copy = new GameObject();
			made.Add(copy);
			map[go] = copy;
			map[go.transform] = copy.transform;
			foreach (var c in go.components)
				if (c != go.transform)
					map[c] = System.Activator.CreateInstance(c.GetType());
			foreach (var child in go.transform.children)
				MakeCopies(child.gameObject, map, made);
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value is Object && map.TryGetValue(value, out var copy))
				return copy;
			if (value is not IList list)
				return value;
			var type = value.GetType();
			var result = type.IsArray ? (IList)System.Array.CreateInstance(type.GetElementType(), list.Count) : (IList)System.Activator.CreateInstance(type);
			for (int i = 0; i < list.Count; i++)
				if (type.IsArray)
					result[i] = Map(list[i], map);
				else
					result.Add(Map(list[i], map));
			return result;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public string tag = "Untagged";
		public int layer;
		bool active = true;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.scene.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();

		// An object built inactive gets its Awake when it is first activated.
		public void SetActive(bool value)
		{
			active = value;
			// No OnEnable or OnDisable is sent here, where Unity sends them when an object is
			// activated or deactivated.
			if (value && !PlayerLoop.building && activeInHierarchy)
				foreach (var t in transform.Descendants())
					if (t.gameObject.activeInHierarchy)
						t.gameObject.Awake();
		}

		internal void Awake()
		{
			foreach (var c in components.ToArray())
				if (!c.awoken)
				{
					c.awoken = true;
					if (c is MonoBehaviour)
						PlayerLoop.Send(c, "Awake");
				}
		}

		// As Unity's serializer does, public lists start empty; a required component comes along.
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		Component AddComponent(System.Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (components.Find(c => required.type.IsInstanceOfType(c)) == null)
					AddComponent(required.type);
			// A component added while the level runs gets no Awake here, and so no Start or
			// Update, until SetActive(true) reaches its object; Unity awakens it at once on an
			// active object.
			var component = (Component)System.Activator.CreateInstance(type);
			component.gameObject = this;
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					field.SetValue(component, System.Activator.CreateInstance(field.FieldType));
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (var c in components)
				if (c is T found)
					return found;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => PlayerLoop.scene.Find(go => go.tag == tag && go.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		[System.NonSerialized] internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
	}

	// A child keeps its local position and rotation under its parent.
	public class Transform : Component
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Quaternion localRotation;

		public Transform parent
		{
			get { return parentField; }
			set
			{
				var (p, r) = (position, rotation);
				parentField?.children.Remove(this);
				parentField = value;
				value?.children.Add(this);
				(position, rotation) = (p, r);
			}
		}

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 up => rotation * Vector3.up;
		public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.Euler(axis * angle);
		public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(point, localScale);

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = Quaternion.Inverse(rotation) * (point - position);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		internal List<Transform> Descendants()
		{
			var all = new List<Transform> { this };
			foreach (var child in children)
				all.AddRange(child.Descendants());
			return all;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, as Unity would.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) => PlayerLoop.invokes.Add((this, method, Time.time + time));

		// Runs the method at once up to its first yield.
		public void StartCoroutine(string method) => PlayerLoop.Resume(this, (IEnumerator)PlayerLoop.Send(this, method));
	}
}
