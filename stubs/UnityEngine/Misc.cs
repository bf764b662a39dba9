// Stand-in for Unity's engine (UnityEngine): time, input, the camera, rendering, sound and the
// player settings, only what the scripts in src/ call. Nothing is drawn or heard: the parts keep
// what was asked of them. Not Unity's code: written from the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = 1f / 30f;
		public static float time;
	}

	public enum KeyCode { None, Escape }

	/// <summary>
	/// The host holds the touch (mouseHeld, mousePosition) and the back key (escapeHeld); a press
	/// or release is seen in the one frame where the held state changed.
	/// </summary>
	public static class Input
	{
		public static bool mouseHeld, escapeHeld;
		public static Vector3 mousePosition;
		static bool mouseWas, mouseNow, escapeWas, escapeNow;
		internal static void Step() { mouseWas = mouseNow; mouseNow = mouseHeld; escapeWas = escapeNow; escapeNow = escapeHeld; }
		public static bool GetMouseButton(int button) { return mouseNow; }
		public static bool GetMouseButtonDown(int button) { return mouseNow && !mouseWas; }
		public static bool GetMouseButtonUp(int button) { return !mouseNow && mouseWas; }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escapeNow && !escapeWas; }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Escape && !escapeNow && escapeWas; }
	}

	public enum RuntimePlatform { WindowsEditor, Android }

	// The host says which player this is.
	public static class Application
	{
		public static bool isEditor = true;
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static bool quitted;
		public static void Quit() { quitted = true; }
	}

	/// <summary>
	/// Screen points are world units from the camera's centre: ScreenToWorldPoint adds the camera
	/// position.
	/// </summary>
	public class Camera : Behaviour
	{
		public float aspect = 9f / 16f;
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.roots.ToArray()) { Camera c = Find(g.transform); if (c) return c; }
				return null;
			}
		}
		static Camera Find(Transform t)
		{
			if (!t.gameObject.activeSelf) return null;
			Camera c = t.GetComponent<Camera>();
			if (c && t.tag == "MainCamera") return c;
			foreach (Transform k in t.children) { c = Find(k); if (c) return c; }
			return null;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + p; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int saves;
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void Save() { saves++; }
	}

	public class Texture { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture }; }
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	// Keeps the state it was last told to play.
	public class Animator : Behaviour
	{
		public int state;
		public void Play(int stateNameHash) { state = stateNameHash; }
		public void Play(string stateName) { Play(StringToHash(stateName)); }
		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char ch in name) h = h * 31 + ch;
			return h;
		}
	}

	public class AudioClip : Object { }

	// Plays nothing: it keeps the last clip asked for.
	public class AudioSource : Behaviour
	{
		public static AudioClip lastClip;
		public static float lastVolume;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { lastClip = clip; lastVolume = volume; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public class GUIStyle { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
}
