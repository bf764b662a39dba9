using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the engine's part for the tests, as the example does: a fresh game on an Android player,
// frames at a fixed step, touches on named scene objects.
public static class play
{
	public static scene s;
	public static lunageme lg { get { return s.lg; } }
	public static GameObject go(int i) { return s.go[i]; }

	public static scene start(int seed = 4)
	{
		Global.upgrade_game = new int[8];
		Global.upgrade_add_game = new int[8];
		Global.mineral_game = new int[8];
		Global.num_monet = Global.num_monet_level = Global.num_monet_ai = Global.score_all_game = 0;
		Global.select_level = Global.typeGame = 0;
		Global.level_active = -1;
		Global.sound_onoff = true;
		Global.jostick_onoff = Global.star_send = false;
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		AndroidJavaObject.calls.Clear();
		Application.isEditor = false;
		Application.platform = RuntimePlatform.Android;
		Time.deltaTime = 1f / 30f;
		s = scene.build(seed);
		frames(20);
		return s;
	}

	// Puts the rival out of play, so that it neither digs nor is the target.
	public static void norival()
	{
		s.rival.enabled = false;
		go(99).transform.position = new Vector3(40, 40, 0);
	}

	public static void frames(int n) { for (int i = 0; i < n; i++) Engine.Step(); }

	// Presses the object, holds it for the frames, releases it, and lets the game settle.
	public static void touch(GameObject g, int held = 10, int after = 20)
	{
		press(g, held);
		Input.mouseHeld = false;
		frames(after);
	}
	public static void press(GameObject g, int held)
	{
		Input.mousePosition = g.transform.position - Camera.main.transform.position;
		Input.mouseHeld = true;
		frames(held);
	}
	public static void touch(string name, int held = 10, int after = 20) { touch(s.named[name], held, after); }

	public static Vector3 heropos { get { return go(8).transform.position; } }
	// The scene object whose collider holds the point, as a zero-length ray finds it.
	public static Transform at(float x, float y)
	{
		RaycastHit2D r = Physics2D.Raycast(new Vector2(x, y), Vector2.zero);
		return r ? r.transform : null;
	}
	public static Transform under() { return at(heropos.x, heropos.y - 0.45f); }

	// Turns a ground tile into a mineral tile of the given sprite, as the level build does.
	public static void mineral(Transform t, int id)
	{
		Transform m = t.FindChild("mineral");
		m.gameObject.SetActive(true);
		m.GetComponent<SpriteRenderer>().sprite = lg.mineral[id];
		t.name = lg.NameGruntMineral;
		t.parent = go(94).transform;
	}

	public static GameObject spawn(GameObject prefab, string name, Vector3 at)
	{
		GameObject g = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
		g.name = name;
		g.transform.parent = go(47).transform;
		return g;
	}
	public static enemey spawnmonster(int id, float dx, float dy)
	{
		GameObject m = spawn(lg.enemeyobj[id], "enemey", new Vector3(heropos.x + dx, heropos.y + dy, 0));
		m.GetComponent<enemey>().id_enemey = id;
		m.GetComponent<enemey>().lunagame = lg.gameObject;
		return m.GetComponent<enemey>();
	}
	public static string text(int i) { return go(i).GetComponent<TMPro.TextMeshPro>().text; }
	public static int anim(int i) { return go(i).GetComponent<Animator>().state; }
	public static int hash(string state) { return Animator.StringToHash(state); }
}

public static class children_of
{
	public static System.Collections.Generic.List<Transform> children(this Transform t)
	{
		var l = new System.Collections.Generic.List<Transform>();
		foreach (Transform c in t) l.Add(c);
		return l;
	}
}
