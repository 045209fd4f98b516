// A stand-in for the Unity engine, written from the game's calls: plain 2D physics with no gravity
// and no collision response, box contacts and their callbacks, queries, layers and the camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1f;

		/// <summary>The forces gathered since the last step, which turns them into velocity.</summary>
		internal Vector2 force;

		public void AddForce(Vector2 force) { this.force += force; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		/// <summary>Turning a collider off forgets its contacts, so on again they start afresh.</summary>
		public override bool enabled
		{
			get { return base.enabled; }
			set { if (!value) Physics2D.Forget(this); base.enabled = value; }
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		internal Rigidbody2D body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody2D != null) return t.rigidbody2D;
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + Vector3.Scale(s, center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), 0));
			}
		}
	}

	/// <summary>What a solid contact hands each side: the other collider and its object.</summary>
	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
	}

	public struct LayerMask
	{
		/// <summary>The project's layer names, set by the host.</summary>
		public static readonly string[] layerNames = new string[32];

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
		public override string ToString() { return value.ToString(); }
	}

	public static class Physics2D
	{
		static readonly bool[,] ignored = new bool[32, 32];
		static List<Contact> contacts = new List<Contact>();

		class Contact
		{
			public Collider2D a, b;
			public bool trigger;
			public bool Same(Contact o) { return ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b) && trigger == o.trigger; }
		}

		internal static void Reset(bool matrix = true)
		{
			contacts.Clear();
			if (matrix) Array.Clear(ignored, 0, ignored.Length);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignored[layer1, layer2] = ignored[layer2, layer1] = ignore;
		}

		internal static void Forget(Collider2D c)
		{
			contacts.RemoveAll(p => ReferenceEquals(p.a, c) || ReferenceEquals(p.b, c));
		}

		static List<Collider2D> Colliders()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live).ToList();
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		/// <summary>One step: every body takes the forces gathered on it into its velocity and moves by
		/// it, then each pair of overlapping colliders with a body between them gets its enter, stay
		/// and exit callbacks.</summary>
		internal static void Step()
		{
			foreach (Rigidbody2D body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody2D).Where(r => r != null).ToList())
			{
				body.velocity += body.force * (Engine.step / body.mass);
				body.force = Vector2.zero;
				body.transform.position += (Vector3)(body.velocity * Engine.step);
			}

			List<Collider2D> all = Colliders();
			Bounds[] box = all.Select(c => c.bounds).ToArray();
			bool[] moving = all.Select(c => c.body != null).ToArray();
			var now = new List<Contact>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if ((!moving[i] && !moving[j]) || ignored[a.gameObject.layer, b.gameObject.layer]) continue;
					if (Overlap(box[i], box[j])) now.Add(new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger });
				}

			foreach (Contact old in contacts)
				if (!now.Any(n => n.Same(old)) && old.a.Live && old.b.Live)
					Call(old, old.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			foreach (Contact n in now)
			{
				bool known = contacts.Any(o => o.Same(n));
				if (n.trigger) { if (!known) Call(n, "OnTriggerEnter2D"); }
				else Call(n, known ? "OnCollisionStay2D" : "OnCollisionEnter2D");
			}
			contacts = now;
		}

		static void Call(Contact c, string method)
		{
			bool trigger = method.StartsWith("OnTrigger");
			Engine.Send(c.a.gameObject, method, trigger ? (object)c.b : new Collision2D { collider = c.b });
			Engine.Send(c.b.gameObject, method, trigger ? (object)c.a : new Collision2D { collider = c.a });
		}

		static IEnumerable<Collider2D> InMask(int layerMask)
		{
			return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		/// <summary>The nearest box that the ray meets within distance; a box holding the origin is met at once.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			Vector2 d = direction.normalized;
			Collider2D best = null;
			float bestT = float.PositiveInfinity;
			foreach (Collider2D c in InMask(layerMask))
			{
				Bounds b = c.bounds;
				float near = 0, far = distance;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)) continue;
				if (near < bestT) { bestT = near; best = c; }
			}
			return new RaycastHit2D { collider = best };
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5)
		{
			return InMask(layerMask).FirstOrDefault(c =>
			{
				Bounds b = c.bounds;
				float dx = point.x - Mathf.Clamp(point.x, b.min.x, b.max.x), dy = point.y - Mathf.Clamp(point.y, b.min.y, b.max.y);
				return dx * dx + dy * dy <= radius * radius;
			});
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5)
		{
			return InMask(layerMask).FirstOrDefault(c =>
			{
				Bounds b = c.bounds;
				return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
			});
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal; distance = -Vector3.Dot(inNormal, inPoint); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first active camera.</summary>
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}
	}

	public static class GeometryUtility
	{
		/// <summary>The four sides of the orthographic view, their normals pointing inside.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Vector3 c = camera.transform.position;
			float h = camera.orthographicSize, w = h * camera.aspect;
			return new[] {
				new Plane(new Vector3(1, 0, 0), new Vector3(c.x - w, 0, 0)), new Plane(new Vector3(-1, 0, 0), new Vector3(c.x + w, 0, 0)),
				new Plane(new Vector3(0, 1, 0), new Vector3(0, c.y - h, 0)), new Plane(new Vector3(0, -1, 0), new Vector3(0, c.y + h, 0))
			};
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 e = bounds.extents, n = p.normal;
				Vector3 far = bounds.center + new Vector3(Math.Sign(n.x) * e.x, Math.Sign(n.y) * e.y, Math.Sign(n.z) * e.z);
				if (Vector3.Dot(n, far) + p.distance < 0) return false;
			}
			return true;
		}
	}
}
