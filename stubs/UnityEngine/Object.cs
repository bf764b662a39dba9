// Stand-in for Unity's engine (UnityEngine): objects, components, the transform hierarchy and
// behaviours, only what the scripts in src/ call. Not Unity's code: written from the scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		internal virtual bool alive { get { return !destroyed; } }

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.alive; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		// Copies a GameObject (or a component's GameObject) with its components and children to the
		// scene root, keeping the original's active flag.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = Engine.Clone(src, null);
			copy.name = src.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy) Engine.Enable(copy);
			return original is GameObject ? (Object)copy : copy.GetComponent(original.GetType());
		}

		// Takes effect at the end of the frame in which it falls due.
		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj) Engine.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool _active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.roots.Add(this);
		}
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (_active == value) return;
			bool was = activeInHierarchy;
			_active = value;
			if (!was && activeInHierarchy) Engine.Enable(this);
		}
		internal void SetActiveQuiet() { _active = true; }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component GetComponent(Type t)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Engine.Attach(this, c);
			if (c is MonoBehaviour && activeInHierarchy) Engine.Call(c, "OnEnable");
			return c;
		}

		// Calls the method of that exact name on every behaviour of the object.
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal override bool alive { get { return !destroyed && gameObject; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		// Starts the coroutine of that exact name: it runs to its first yield now.
		public void StartCoroutine(string methodName)
		{
			IEnumerator e = (IEnumerator)Engine.Call(this, methodName);
			if (e != null) Engine.Resume(this, e);
		}
	}

	/// <summary>
	/// World positions compose through the parent chain by translation and scale; rotations
	/// compose too, but are not applied to child positions (nothing in the scene has a turned
	/// parent with offset children).
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
			set
			{
				if (_parent == null) { localPosition = value; return; }
				Vector3 s = _parent.lossyScale, d = value - _parent.position;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : _parent.rotation.inverse * value; }
		}
		// Setting the parent keeps the world position; null moves the object to the scene root.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				if (_parent != null) _parent.children.Remove(this); else Engine.roots.Remove(gameObject);
				_parent = value;
				if (value != null) value.children.Add(this); else Engine.roots.Add(gameObject);
				position = p;
			}
		}
		public Transform FindChild(string n)
		{
			foreach (Transform t in children) if (t.name == n) return t;
			return null;
		}
		public void Translate(Vector3 v) { position = position + v; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		// Walks the children by live index, as Unity does.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	/// <summary>
	/// The engine's loop, for the host that plays the engine's part: Reset empties the scene and
	/// Step runs one frame.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<KeyValuePair<MonoBehaviour, IEnumerator>, float> waits = new Dictionary<KeyValuePair<MonoBehaviour, IEnumerator>, float>();
		static GameObject pressed;

		public static void Reset()
		{
			roots.Clear(); behaviours.Clear(); destroys.Clear(); routines.Clear(); waits.Clear();
			Physics2D.contacts.Clear();
			Time.time = 0; Input.mouseHeld = Input.escapeHeld = false; Input.Step();
			Application.quitted = false;
		}

		public static void Step()
		{
			Time.time += Time.deltaTime;
			Input.Step();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			Physics2D.Step();
			MouseMessages();
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) Call(b, "Update");
			foreach (var r in routines.ToArray())
			{
				if (r.Key && waits[r] <= Time.time) { routines.Remove(r); waits.Remove(r); Resume(r.Key, r.Value); }
			}
			foreach (var d in destroys.ToArray())
			{
				if (d.Key > Time.time + 1e-4f) continue;
				destroys.Remove(d);
				GameObject g = d.Value as GameObject;
				if (g) Kill(g);
			}
			behaviours.RemoveAll(b => !b);
		}

		static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		// OnMouseUp goes to the object whose collider was under the touch when it went down.
		static void MouseMessages()
		{
			if (Input.GetMouseButtonDown(0))
			{
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
				pressed = hit ? hit.transform.gameObject : null;
			}
			if (Input.GetMouseButtonUp(0) && pressed) { pressed.SendMessage("OnMouseUp", null); pressed = null; }
		}

		internal static void Resume(MonoBehaviour b, IEnumerator e)
		{
			if (!e.MoveNext()) return;
			var r = new KeyValuePair<MonoBehaviour, IEnumerator>(b, e);
			WaitForSeconds w = e.Current as WaitForSeconds;
			routines.Add(r);
			waits[r] = Time.time + (w != null ? w.seconds : 0);
		}

		static void Kill(GameObject g)
		{
			foreach (Transform c in g.transform.children.ToArray()) Kill(c.gameObject);
			foreach (Component c in g.components) if (c is MonoBehaviour) Call(c, "OnDestroy");
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g);
			g.destroyed = true;
		}

		internal static void Attach(GameObject g, Component c)
		{
			c.gameObject = g;
			g.components.Add(c);
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
		}

		// OnEnable for the behaviours that have just become active in the hierarchy.
		internal static void Enable(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnEnable");
			foreach (Transform t in g.transform.children.ToArray()) if (t.gameObject.activeSelf) Enable(t.gameObject);
		}

		internal static GameObject Clone(GameObject src, Transform parent)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer;
			g.SetActive(false);
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			for (int i = 1; i < src.components.Count; i++)
			{
				Component from = src.components[i], to = (Component)Activator.CreateInstance(from.GetType());
				for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(to, f.GetValue(from));
				if (to is MonoBehaviour) ((MonoBehaviour)to).started = false;
				Attach(g, to);
			}
			foreach (Transform t in src.transform.children) Clone(t.gameObject, g.transform);
			if (src.activeSelf) g.SetActiveQuiet();
			return g;
		}

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		// Calls a behaviour's own method of that exact name, private or public, if it has one.
		internal static object Call(Component c, string name, params object[] args)
		{
			Type t = c.GetType();
			string key = t.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return null;
			int n = m.GetParameters().Length;
			object[] a = new object[n];
			Array.Copy(args ?? new object[0], a, Math.Min(n, args == null ? 0 : args.Length));
			try { return m.Invoke(c, a); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}
	}
}
