// A stand-in for the Unity engine, not Unity itself: the components, assets and attributes the
// game's scripts use. Renderers, sounds and UI only keep their state; nothing is drawn or heard.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public float mass = 1, drag;
		public Vector2 velocity;
		public float angularVelocity;
		internal Vector2 force;
		internal float torque;
		public void AddForce(Vector2 force) => this.force += force;
		public void AddTorque(float torque) => this.torque += torque;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public abstract Bounds bounds { get; }
	}

	// A box: its size times the scale, at the transform's position.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.localScale));
	}

	public class Collider : Component
	{
		public Bounds bounds;
	}

	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor, connectedAnchor;
		public JointAngleLimits2D limits;
	}

	public struct JointAngleLimits2D
	{
		public float min, max;
	}

	public class Collision2D
	{
		public Rigidbody2D rigidbody;
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor = Color.white, endColor = Color.white;
		public void SetVertexCount(int count) => System.Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) => (startColor, endColor) = (start, end);
	}

	public class TrailRenderer : Renderer
	{
	}

	// Playing marks the source as playing its clip; a new clip stops it, as in Unity.
	public class AudioSource : Behaviour
	{
		AudioClip playing;
		public float volume = 1;
		public bool isPlaying;
		public AudioClip clip { get { return playing; } set { (playing, isPlaying) = (value, false); } }
		public void Play() => isPlaying = true;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// An orthographic camera of Unity's default size over a fixed screen.
	public class Camera : Behaviour
	{
		public const float orthographicSize = 5, pixelWidth = 800, pixelHeight = 600;
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			var d = point - transform.position;
			float scale = pixelHeight / 2 / orthographicSize;
			return new Vector3(pixelWidth / 2 + d.x * scale, pixelHeight / 2 + d.y * scale, d.z);
		}
	}

	public class Canvas : Behaviour
	{
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class RangeAttribute : System.Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class RequireComponent : System.Attribute
	{
		public System.Type type;
		public RequireComponent(System.Type type) { this.type = type; }
	}

	public enum KeyCode { Escape, H, L, W }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
