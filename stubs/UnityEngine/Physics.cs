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

	/// <summary>
	/// A collider's world geometry (centre, half size, turn) is placed when the scene is walked,
	/// from its object's place in the hierarchy.
	/// </summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal float cx, cy, hx, hy, cs = 1, sn;
		internal void Place(Vector3 p, Vector3 s, float angle)
		{
			cs = angle == 0 ? 1 : (float)Math.Cos(angle);
			sn = angle == 0 ? 0 : (float)Math.Sin(angle);
			float ox = offset.x * s.x, oy = offset.y * s.y;
			cx = p.x + ox * cs - oy * sn;
			cy = p.y + ox * sn + oy * cs;
			Size(s);
		}
		internal void Place() { Place(transform.position, transform.lossyScale, transform.rotation.angle); }
		internal abstract void Size(Vector3 s);
		internal virtual bool Holds(float x, float y, float pad)
		{
			float dx = x - cx, dy = y - cy;
			return Math.Abs(dx * cs + dy * sn) <= hx + pad && Math.Abs(-dx * sn + dy * cs) <= hy + pad;
		}
		// Half size of the world-aligned box around it.
		internal float rx { get { return hx * Math.Abs(cs) + hy * Math.Abs(sn); } }
		internal float ry { get { return hx * Math.Abs(sn) + hy * Math.Abs(cs); } }
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D r = t.GetComponent<Rigidbody2D>(); if (r) return r; }
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override void Size(Vector3 s) { hx = Math.Abs(size.x * s.x) / 2; hy = Math.Abs(size.y * s.y) / 2; }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override void Size(Vector3 s) { hx = hy = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		internal override bool Holds(float x, float y, float pad) { return (x - cx) * (x - cx) + (y - cy) * (y - cy) <= (hx + pad) * (hx + pad); }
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
			hit.collider = Walk(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(origin.x, origin.y, 0));
			return hit;
		}

		// Enabled colliders of active objects, in scene order.
		static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			Walk(c => { all.Add(c); return false; });
			return all;
		}
		// Places the enabled colliders of active objects in scene order; stops at the first that
		// take accepts.
		static Collider2D Walk(Func<Collider2D, bool> take)
		{
			for (int i = 0; i < Engine.roots.Count; i++)
			{
				Collider2D c = Walk(Engine.roots[i].transform, Vector3.zero, Vector3.one, 0, take);
				if (c != null) return c;
			}
			return null;
		}
		static Collider2D Walk(Transform t, Vector3 pp, Vector3 ps, float pa, Func<Collider2D, bool> take)
		{
			if (!t.gameObject.activeSelf) return null;
			Vector3 p = pp + Vector3.Scale(ps, t.localPosition), s = Vector3.Scale(ps, t.localScale);
			float a = pa + (t.localRotation.z == 0 ? 0 : t.localRotation.angle);
			foreach (Component c in t.gameObject.components)
			{
				Collider2D k = c as Collider2D;
				if (k != null && k.enabled) { k.Place(p, s, a); if (take(k)) return k; }
			}
			foreach (Transform ch in t.children) { Collider2D r = Walk(ch, p, s, a, take); if (r != null) return r; }
			return null;
		}

		static bool Overlap(Collider2D a, Collider2D b, float pad)
		{
			if (Math.Abs(a.cx - b.cx) > a.rx + b.rx + pad || Math.Abs(a.cy - b.cy) > a.ry + b.ry + pad) return false;
			if (a is CircleCollider2D && b is CircleCollider2D) return b.Holds(a.cx, a.cy, a.hx + pad);
			if (a is CircleCollider2D || b is CircleCollider2D)
			{
				Collider2D c = a is CircleCollider2D ? a : b, box = a is CircleCollider2D ? b : a;
				float dx = c.cx - box.cx, dy = c.cy - box.cy, lx = dx * box.cs + dy * box.sn, ly = -dx * box.sn + dy * box.cs;
				float qx = Math.Max(-box.hx, Math.Min(box.hx, lx)), qy = Math.Max(-box.hy, Math.Min(box.hy, ly));
				return (lx - qx) * (lx - qx) + (ly - qy) * (ly - qy) <= (c.hx + pad) * (c.hx + pad);
			}
			// Separating axes of two turned boxes.
			float[,] axes = { { a.cs, a.sn }, { -a.sn, a.cs }, { b.cs, b.sn }, { -b.sn, b.cs } };
			for (int i = 0; i < 4; i++)
			{
				float ux = axes[i, 0], uy = axes[i, 1];
				if (Math.Abs((b.cx - a.cx) * ux + (b.cy - a.cy) * uy) > Project(a, ux, uy) + Project(b, ux, uy) + pad) return false;
			}
			return true;
		}
		static float Project(Collider2D c, float ux, float uy)
		{
			return c.hx * Math.Abs(c.cs * ux + c.sn * uy) + c.hy * Math.Abs(-c.sn * ux + c.cs * uy);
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
			Rigidbody2D[] bodies = new Rigidbody2D[all.Count];
			for (int i = 0; i < all.Count; i++) bodies[i] = all[i].attachedRigidbody;
			for (int i = 0; i < all.Count; i++)
			{
				Collider2D c = all[i];
				Rigidbody2D body = c.GetComponent<Rigidbody2D>();
				if (!body || body.isKinematic || c.isTrigger) continue;
				Transform t = c.transform;
				for (int j = 0; j < all.Count; j++)
				{
					Collider2D o = all[j];
					if (o.isTrigger || bodies[j] == body) continue;
					if (Math.Abs(c.cy - o.cy) >= c.hy * 0.8f + o.ry || Math.Abs(c.cx - o.cx) >= c.hx + o.rx) continue;
					float dx = c.cx < o.cx ? (o.cx - o.rx) - (c.cx + c.hx) : (o.cx + o.rx) - (c.cx - c.hx);
					t.position = t.position + new Vector3(dx, 0, 0);
					c.Place();
				}
				body.velocity.y -= gravity * Time.deltaTime;
				float dy = body.velocity.y * Time.deltaTime, footx = c.cx, footy = c.cy - c.hy + Math.Min(dy, 0);
				Collider2D ground = null;
				for (int j = 0; j < all.Count && ground == null; j++)
					if (!all[j].isTrigger && bodies[j] != body && all[j].Holds(footx, footy, 0)) ground = all[j];
				if (ground != null && dy <= 0)
				{
					dy = ground.cy + ground.ry - (c.cy - c.hy);
					body.velocity.y = 0;
				}
				t.position = t.position + new Vector3(0, dy, 0);
			}
			all = Colliders();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			bodies = new Rigidbody2D[all.Count];
			for (int i = 0; i < all.Count; i++) bodies[i] = all[i].attachedRigidbody;
			for (int i = 0; i < all.Count; i++)
			{
				if (!bodies[i]) continue;
				for (int j = 0; j < all.Count; j++)
					if (bodies[j] != bodies[i] && Overlap(all[i], all[j], 0.01f)) now.Add(new KeyValuePair<Collider2D, Collider2D>(all[i], all[j]));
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
