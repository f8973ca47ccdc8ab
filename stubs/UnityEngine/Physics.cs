// Stand-in for Unity's 2D physics, sprites, animation, sound and particles: velocities move objects, overlapping circles send OnTriggerEnter2D.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Only velocity moves a body here, with no gravity, mass or drag, whereas a dynamic Unity
		/// body falls under gravity.
		/// </summary>
		public Vector2 velocity;
		public float angularVelocity;
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius
		{
			get
			{
				// Only the object's own scale counts; Unity uses the world scale, parents
				// included.
				Vector3 s = transform.localScale;
				return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
			}
		}
	}

	public static class Physics2D
	{
		static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		internal static void Reset() { touching = new HashSet<(CircleCollider2D, CircleCollider2D)>(); }

		static List<CircleCollider2D> Colliders()
		{
			List<CircleCollider2D> list = new List<CircleCollider2D>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is CircleCollider2D cc && cc.enabled) list.Add(cc);
				}
			}
			return list;
		}

		/// One fixed step: velocities move their objects, then circles that begin to overlap send OnTriggerEnter2D to both.
		internal static void Simulate(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c is Rigidbody2D rb)
					{
						go.transform.position += (Vector3)(rb.velocity * dt);
						Vector3 e = go.transform.eulerAngles;
						if (rb.angularVelocity != 0) go.transform.eulerAngles = new Vector3(e.x, e.y, e.z + rb.angularVelocity * dt);
					}
				}
			}
			List<CircleCollider2D> all = Colliders();
			all.Sort((a, b) => (a.transform.position.y - a.WorldRadius).CompareTo(b.transform.position.y - b.WorldRadius));
			HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			List<(CircleCollider2D, CircleCollider2D)> entered = new List<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < all.Count; i++)
			{
				CircleCollider2D a = all[i];
				Vector3 pa = a.transform.position;
				float ra = a.WorldRadius;
				for (int j = i + 1; j < all.Count; j++)
				{
					CircleCollider2D b = all[j];
					Vector3 pb = b.transform.position;
					float rb = b.WorldRadius;
					if (pb.y - rb > pa.y + ra) break;
					if (a.gameObject == b.gameObject) continue;
					float dx = pa.x - pb.x, dy = pa.y - pb.y, r = ra + rb;
					if (dx * dx + dy * dy > r * r) continue;
					var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(key);
				}
			}
			touching = now;
			foreach (var (a, b) in entered)
			{
				Tell(a, b);
				Tell(b, a);
			}
		}

		static void Tell(Collider2D self, Collider2D other)
		{
			if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
			foreach (Component c in self.gameObject.components.ToArray())
			{
				// Any overlapping enabled circles trigger, without isTrigger or a Rigidbody2D as
				// Unity needs, and disabled scripts get nothing, though Unity sends them trigger
				// messages.
				if (c is MonoBehaviour m && m.enabled) Engine.Send(m, "OnTriggerEnter2D", other);
			}
		}

		/// The first collider on one of the mask's layers that holds the point.
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (CircleCollider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 p = c.transform.position;
				float r = c.WorldRadius;
				if ((p.x - point.x) * (p.x - point.x) + (p.y - point.y) * (p.y - point.y) <= r * r) return c;
			}
			return null;
		}
	}

	public class Sprite : Object
	{
		/// <summary>
		/// Every sprite measures 300 by 300 here; in Unity the rect is its region of the texture.
		/// </summary>
		public Rect rect = new Rect(0, 0, 300, 300);
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	/// Keeps its parameters and speed.
	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int>();
		public float speed = 1f;
		public void SetInteger(string name, int value) { ints[name] = value; }
		public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
		internal override Component Copy()
		{
			Animator a = (Animator)base.Copy();
			a.ints = new Dictionary<string, int>(ints);
			return a;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	/// Keeps its play state; nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public string LastOneShot { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c, float volumeScale) { LastOneShot = c.name; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}
}
