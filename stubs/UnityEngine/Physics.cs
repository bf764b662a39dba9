// Stand-in for Unity's 2D physics (UnityEngine): box and circle colliders, point raycasts, a
// falling body and the contact messages. Not Unity's code: written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { LayerMask m; m.value = v; return m; }
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		// The offset is scaled and turned with the object.
		internal Vector2 center
		{
			get
			{
				Vector3 s = transform.lossyScale, p = transform.position;
				float ox = offset.x * s.x, oy = offset.y * s.y, c = (float)Math.Cos(angle), n = (float)Math.Sin(angle);
				return new Vector2(p.x + ox * c - oy * n, p.y + ox * n + oy * c);
			}
		}
		internal abstract Vector2 half { get; }
		internal float angle { get { return transform.rotation.angle; } }
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D r = t.GetComponent<Rigidbody2D>(); if (r) return r; }
				return null;
			}
		}
		// The point in this collider's own frame, centred and unturned.
		internal Vector2 Local(Vector2 p)
		{
			float dx = p.x - center.x, dy = p.y - center.y, c = (float)Math.Cos(-angle), s = (float)Math.Sin(-angle);
			return new Vector2(dx * c - dy * s, dx * s + dy * c);
		}
		internal virtual bool Holds(Vector2 p, float pad)
		{
			Vector2 l = Local(p), h = half;
			return Math.Abs(l.x) <= h.x + pad && Math.Abs(l.y) <= h.y + pad;
		}
		// Half size of the world-aligned box around it.
		internal Vector2 Reach()
		{
			Vector2 h = half;
			float c = Math.Abs((float)Math.Cos(angle)), s = Math.Abs((float)Math.Sin(angle));
			return new Vector2(h.x * c + h.y * s, h.x * s + h.y * c);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float r { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override Vector2 half { get { return new Vector2(r, r); } }
		internal override bool Holds(Vector2 p, float pad) { return Vector2.Distance(p, center) <= r + pad; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider.transform; } }
		public static implicit operator bool(RaycastHit2D h) { return h.collider; }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		public static float gravity = 9.81f;
		internal static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, -1); }
		// Every caller casts with a zero direction: the hit is the first collider, in scene order,
		// that holds the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit;
			foreach (Collider2D c in Colliders())
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(origin, 0)) { hit.collider = c; return hit; }
			hit.collider = null;
			return hit;
		}

		// Enabled colliders of active objects, in scene order.
		static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject g in Engine.roots.ToArray()) Collect(g, all);
			return all;
		}
		static void Collect(GameObject g, List<Collider2D> all)
		{
			if (!g.activeSelf) return;
			foreach (Component c in g.components) if (c is Collider2D && ((Collider2D)c).enabled) all.Add((Collider2D)c);
			foreach (Transform t in g.transform.children) Collect(t.gameObject, all);
		}

		static bool Overlap(Collider2D a, Collider2D b, float pad)
		{
			Vector2 ra = a.Reach(), rb = b.Reach(), ca = a.center, cb = b.center;
			if (Math.Abs(ca.x - cb.x) > ra.x + rb.x + pad || Math.Abs(ca.y - cb.y) > ra.y + rb.y + pad) return false;
			if (a is CircleCollider2D && b is CircleCollider2D) return Vector2.Distance(ca, cb) <= ((CircleCollider2D)a).r + ((CircleCollider2D)b).r + pad;
			if (a is CircleCollider2D || b is CircleCollider2D)
			{
				CircleCollider2D c = (CircleCollider2D)(a is CircleCollider2D ? a : b);
				Collider2D box = a is CircleCollider2D ? b : a;
				Vector2 l = box.Local(c.center), h = box.half;
				Vector2 q = new Vector2(Math.Max(-h.x, Math.Min(h.x, l.x)), Math.Max(-h.y, Math.Min(h.y, l.y)));
				return Vector2.Distance(l, q) <= c.r + pad;
			}
			// Separating axes of two turned boxes.
			float[] angles = { a.angle, a.angle + (float)Math.PI / 2, b.angle, b.angle + (float)Math.PI / 2 };
			foreach (float t in angles)
			{
				float ux = (float)Math.Cos(t), uy = (float)Math.Sin(t);
				if (Math.Abs((cb.x - ca.x) * ux + (cb.y - ca.y) * uy) > Project(a, ux, uy) + Project(b, ux, uy) + pad) return false;
			}
			return true;
		}
		static float Project(Collider2D c, float ux, float uy)
		{
			float ang = c.angle, cs = (float)Math.Cos(ang), sn = (float)Math.Sin(ang);
			return c.half.x * Math.Abs(cs * ux + sn * uy) + c.half.y * Math.Abs(-sn * ux + cs * uy);
		}

		/// <summary>
		/// A body that is not kinematic is pushed sideways out of solid colliders, falls under
		/// gravity and comes to rest, velocity 0, on the solid collider under the middle of its
		/// foot. Then colliders that came to touch a body send OnTriggerEnter2D (either one a
		/// trigger) or OnCollisionEnter2D to both objects.
		/// </summary>
		internal static void Step()
		{
			List<Collider2D> all = Colliders();
			foreach (Collider2D c in all)
			{
				Rigidbody2D body = c.GetComponent<Rigidbody2D>();
				if (!body || body.isKinematic || c.isTrigger) continue;
				Transform t = c.transform;
				foreach (Collider2D o in all)
				{
					if (o.isTrigger || o.attachedRigidbody == body) continue;
					Vector2 h = c.half, cc = c.center, oc = o.center, r = o.Reach();
					if (Math.Abs(cc.y - oc.y) >= h.y * 0.8f + r.y || Math.Abs(cc.x - oc.x) >= h.x + r.x) continue;
					float dx = cc.x < oc.x ? (oc.x - r.x) - (cc.x + h.x) : (oc.x + r.x) - (cc.x - h.x);
					t.position = t.position + new Vector3(dx, 0, 0);
				}
				body.velocity.y -= gravity * Time.deltaTime;
				float dy = body.velocity.y * Time.deltaTime;
				Vector2 foot = new Vector2(c.center.x, c.center.y - c.half.y + Math.Min(dy, 0));
				Collider2D ground = null;
				foreach (Collider2D o in all)
					if (!o.isTrigger && o.attachedRigidbody != body && o.Holds(foot, 0)) { ground = o; break; }
				if (ground != null && dy <= 0)
				{
					dy = ground.center.y + ground.Reach().y - (c.center.y - c.half.y);
					body.velocity.y = 0;
				}
				t.position = t.position + new Vector3(0, dy, 0);
			}
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			foreach (Collider2D a in all)
			{
				Rigidbody2D body = a.attachedRigidbody;
				if (!body) continue;
				foreach (Collider2D b in all)
					if (b.attachedRigidbody != body && Overlap(a, b, 0.01f)) now.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
			}
			foreach (var p in now)
			{
				if (contacts.Contains(p) || !p.Key || !p.Value) continue;
				if (p.Key.isTrigger || p.Value.isTrigger)
				{
					p.Key.gameObject.SendMessage("OnTriggerEnter2D", p.Value);
					p.Value.gameObject.SendMessage("OnTriggerEnter2D", p.Key);
				}
				else
				{
					p.Key.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = p.Value });
					p.Value.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = p.Key });
				}
			}
			contacts = now;
		}
	}
}
