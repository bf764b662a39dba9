// Builds in code the scene that the scripts expect (../shared/scene.md), as the engine would load
// it: every gameobj index and inspector field that they read, with blank placeholder sprites,
// clips and colours. Prefabs sit under one inactive holder. The example and the tests use it.
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// go is the same array that make hands to lunageme as gameobj, so each index filled here is what
/// the scripts read as gameobj[index]. lg, main, score and rival are the components that the
/// example and the tests read or drive.
/// </summary>
public class scene
{
	/// <summary>
	/// make turns these into lg.controlmask = 1 &lt;&lt; 5 = 32 and lg.terranmask = 1 &lt;&lt; 8 =
	/// 256, so only objects put on these layers answer those masks.
	/// </summary>
	public const int controllayer = 5, terranlayer = 8;
	/// <summary>
	/// Sized 103 so that 102, the highest index make fills, fits; slots that make leaves unassigned
	/// stay null.
	/// </summary>
	public GameObject[] go = new GameObject[103];
	public lunageme lg;
	public maincontrol main;
	public Highscore score;
	public aienemey rival;
	// The first object made under each name, for the touches.
	public Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();

	/// <summary>
	/// The parent is set before the local position, so x and y are relative to the parent. named
	/// keeps only the first object of each name: "laser", "main" and "target" are made several
	/// times, and named["laser"] is the hero's beam because the hero is built first.
	/// </summary>
	GameObject obj(string name, Transform parent, float x, float y, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		g.SetActive(active);
		if (!named.ContainsKey(name)) named[name] = g;
		return g;
	}
	static T add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }
	static Sprite sprite(string name) { return new Sprite { name = name }; }
	static BoxCollider2D box(GameObject g, float w, float h, bool trigger)
	{
		BoxCollider2D b = add<BoxCollider2D>(g);
		b.size = new Vector2(w, h);
		b.isTrigger = trigger;
		return b;
	}
	GameObject text(string name, Transform parent, float x, float y)
	{
		GameObject g = obj(name, parent, x, y);
		add<TextMeshPro>(g);
		return g;
	}
	// A beam that grows along its local y from its object's centre, 0.1 unit per unit of scale.
	GameObject laser(Transform parent)
	{
		GameObject g = obj("laser", parent, 0, 0, false);
		add<liser>(g);
		add<SpriteRenderer>(g);
		// The offset is half the height, so the box's lower edge sits at the object's centre: with
		// a y scale of 20, the beam covers 2 units above it.
		box(g, 0.02f, 0.1f, true).offset = new Vector2(0, 0.05f);
		return g;
	}
	/// <summary>
	/// The layer decides whether the button is in lg.controlmask; the interface buttons use layer
	/// 0, which that mask leaves out.
	/// </summary>
	GameObject button(string name, Transform parent, float x, float y, int layer)
	{
		GameObject g = obj(name, parent, x, y);
		g.layer = layer;
		add<SpriteRenderer>(g);
		box(g, 0.9f, 0.9f, true);
		return g;
	}

	/// <summary>
	/// The engine is reset before the generator is seeded, so each build starts from a reset engine
	/// and, with the same seed, draws the same random numbers.
	/// </summary>
	public static scene build(int seed)
	{
		Engine.Reset();
		Random.InitState(seed);
		scene s = new scene();
		s.make();
		return s;
	}

	/// <summary>
	/// The lunageme object is made inactive early so the rival can point at it. It is switched on
	/// only in the last line, after gameobj, the prefabs, masks, sounds and the hero's links are
	/// filled in.
	/// </summary>
	void make()
	{
		// Markers: level edges, bottom, terrain start (top-left tile), home and teleport points.
		go[0] = obj("leftedge", null, -9, 0);
		go[1] = obj("rightedge", null, 9, 0);
		go[2] = obj("bottom", null, 0, -100);
		go[4] = obj("terranstart", null, -9, 1.75f);
		go[49] = obj("home", null, -2, 2.3f);
		go[84] = obj("teleporthome", null, 0, 3.5f);
		go[80] = obj("teleportmark", null, 0, 0);
		go[6] = obj("voidcolor", null, 0, 0, false);
		add<SpriteRenderer>(go[6]).color = new Color(0.1f, 0.08f, 0.06f, 1);

		// The hero: root, physics body, jetpack flame, its laser, and the camera that follows it.
		go[8] = obj("hero", null, 0, 2.3f);
		go[13] = obj("mainhero", go[8].transform, 0, 0);
		add<Rigidbody2D>(go[13]);
		add<SpriteRenderer>(go[13]);
		box(go[13], 0.3f, 0.4f, false);
		hero h = add<hero>(go[13]);
		laser(go[13].transform);
		go[12] = obj("jetpack", go[8].transform, 0, -0.25f, false);
		// The camera is a child of the hero and the HUD hangs under it. Program sets mousePosition
		// to the object's position minus the camera's, and ScreenToWorldPoint adds the camera's
		// position back, so a touch lands on the object.
		GameObject cam = obj("camera", go[8].transform, 0, 0);
		cam.transform.localPosition = new Vector3(0, 0, -10);
		cam.tag = "MainCamera";
		add<Camera>(cam);
		Transform hud = cam.transform;

		// Controls: arrows, the joystick set, and the interface buttons.
		go[7] = obj("control", hud, 0, 0);
		go[89] = obj("jostik", hud, 0, 0, false);
		string[] dirs = { "left", "right", "up", "down" };
		for (int i = 0; i < 4; i++)
		{
			// x runs -2.7, -0.9, 0.9, 2.7 for left, right, up, down, 5.5 below the camera; the
			// joystick copies in go[90..93] take the same places.
			button(dirs[i], go[7].transform, -2.7f + 1.8f * i, -5.5f, controllayer);
			go[90 + i] = button(dirs[i] + "_jostik", go[89].transform, -2.7f + 1.8f * i, -5.5f, controllayer);
		}
		go[9] = obj("interface", hud, 0, 0);
		go[57] = button("InterLaser", go[9].transform, -3, -4, 0);
		go[58] = button("InterPlasma", go[9].transform, -2, -4, 0);
		go[59] = button("InterRoket", go[9].transform, -1, -4, 0);
		add<Animator>(go[59]);
		go[85] = button("InterPortal", go[9].transform, 0, -4, 0);
		button("buttonupgradebase", go[9].transform, 2, -4, 0);
		button("buttonmap", go[9].transform, 3, -4, 0);
		// go[63..65] sit under go[57..59]: for i = 64 the parent is go[57 + 1].
		for (int i = 63; i <= 65; i++) add<Animator>(go[i] = obj("weaponanim" + i, go[57 + i - 63].transform, 0, 0));
		go[66] = text("roketnum", go[59].transform, 0, -0.4f);

		// The arrows hint.
		go[19] = obj("arrows", hud, 0, 1);
		go[20] = text("arrowstext", go[19].transform, 0, 0.5f);
		go[21] = obj("arrowssprite", go[19].transform, 0, 0);
		add<SpriteRenderer>(go[21]);
		for (int i = 22; i <= 25; i++) add<Animator>(go[i] = obj("arrow" + i, go[19].transform, 0, -0.3f * (i - 21)));

		// HUD texts, bars, gauges and the pieces that are switched on and off.
		int[] texts = { 26, 27, 28, 29, 30, 31, 32, 33, 37, 39, 41, 44, 45, 61, 96, 97, 98, 102 };
		// For example, go[30] lands at x = -3 + 30 % 7 = -1 and y = 5 - (30 % 5) * 0.3 = 5,
		// relative to the camera.
		foreach (int i in texts) go[i] = text("text" + i, hud, -3 + (i % 7), 5 - (i % 5) * 0.3f);
		foreach (int i in new int[] { 34, 35, 36, 46, 100, 101 }) go[i] = obj("bar" + i, hud, -3, 4 - (i % 6) * 0.2f);
		foreach (int i in new int[] { 38, 40 }) add<Animator>(go[i] = obj("gauge" + i, hud, 3, 3));
		foreach (int i in new int[] { 15, 16, 17, 50, 51, 52, 60, 71, 72, 73, 74, 75, 76, 77, 78, 79, 81, 82, 83, 86, 87 })
			go[i] = obj("piece" + i, hud, 0, 3, i != 50 && i != 51 && i != 60 && i != 77 && i != 78);
		add<SpriteRenderer>(go[52]);
		go[95] = obj("rivalface", hud, 3, 5);
		add<SpriteRenderer>(go[95]);

		// Main control with the leaderboard avatar, and the options and leaderboard buttons.
		go[70] = obj("maincontrol", null, 0, 0);
		main = add<maincontrol>(go[70]);
		main.sound = clips(2);
		GameObject avatar = obj("avatar", hud, -2, 5.5f);
		add<SpriteRenderer>(avatar);
		foreach (string n in new string[] { "txtleader", "txtscore", "txtname" }) text(n, avatar.transform, 0, 0);
		score = add<Highscore>(go[70]);
		score.avatar_leader = new GameObject[] { avatar };
		buttonoptions options = add<buttonoptions>(button("buttonoptions", hud, 3, 6.2f, 0));
		options.buttonmenu = obj("optionsmenu", hud, 3, 5);
		add<Animator>(options.buttonmenu);
		options.lg = go[70];
		add<buttonleader>(button("buttonleader", hud, -3, 6.2f, 0)).maincontrol = go[70];

		// World parents: ground, mineral tiles, items.
		go[5] = obj("ground", null, 0, 0);
		go[94] = obj("minerals", null, 0, 0);
		go[47] = obj("items", null, 0, 0);

		// The rival miner, 1.3 under its teleport point.
		GameObject lgo = obj("lunageme", null, 0, 0, false);
		go[99] = obj("mainenemey", null, 3, 2.3f);
		rival = add<aienemey>(go[99]);
		box(go[99], 0.3f, 0.4f, true);
		add<SpriteRenderer>(obj("main", go[99].transform, 0, 0));
		laser(go[99].transform);
		obj("target", go[99].transform, 0, 0.4f, false);
		// The component is added to lgo further down, so a lookup of lunageme on it finds one only
		// after that.
		rival.lg = lgo;
		rival.teleportpos = obj("rivalteleport", null, 3, 3.6f);
		rival.upeffect = obj("upeffect", go[99].transform, 0, -0.3f, false);
		rival.optimize = new GameObject[3];
		for (int i = 0; i < 3; i++) rival.optimize[i] = obj("rivaldust", null, 0, 0, false);
		rival.spritehero = sprites("rival", 4);
		rival.faceai = sprites("face", 4);
		rival.glazhero = new GameObject[4];
		for (int i = 0; i < 4; i++) rival.glazhero[i] = obj("eyes" + i, go[99].transform, 0, 0.1f);

		// Prefabs, under one inactive holder.
		Transform prefabs = obj("prefabs", null, 0, 0, false).transform;
		go[3] = obj("Grunt", prefabs, 0, 0);
		// The tag "grunt" and layer 8 mark the tile for lg.terranmask; its hidden mineral child
		// comes along in every copy.
		go[3].tag = "grunt";
		go[3].layer = terranlayer;
		add<SpriteRenderer>(go[3]).sprite = sprite("grunt");
		box(go[3], 0.5f, 0.5f, false);
		add<SpriteRenderer>(obj("mineral", go[3].transform, 0, 0, false));
		obj("upgrunt", go[3].transform, 0, 0.22f, false);
		go[11] = obj("sparkle", prefabs, 0, 0);
		go[18] = obj("floattext", prefabs, 0, 0);
		text("mineratext", go[18].transform, 0, 0);
		foreach (int i in new int[] { 48, 53, 62, 67, 69 }) go[i] = obj("effect" + i, prefabs, 0, 0);
		go[68] = obj("loot", prefabs, 0, 0);
		add<CircleCollider2D>(go[68]).radius = 0.15f;
		go[56] = obj("roket", prefabs, 0, 0);
		add<roket>(go[56]);

		lg = add<lunageme>(lgo);
		add<itemworld>(lgo).objecscena = new GameObject[] { lgo };
		// [0] is the gel3 pickup, [1] the teleport pickup and [2] the teleport effect, which has
		// no collider.
		lg.gameitem = new GameObject[] { item("gel3", prefabs), item("teleport", prefabs), obj("teleporteffect", prefabs, 0, 0) };
		lg.enemeyobj = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject m = lg.enemeyobj[i] = obj("monster" + i, prefabs, 0, 0);
			m.tag = "enemey";
			add<CircleCollider2D>(m).isTrigger = true;
			m.GetComponent<CircleCollider2D>().radius = 0.2f;
			add<enemey>(m);
			GameObject body = obj("main", m.transform, 0, 0);
			add<SpriteRenderer>(body);
			laser(body.transform);
			obj("target", m.transform, 0, 0.3f, false);
		}
		lg.optimize = new GameObject[9];
		// Slots 0 to 5 are dust objects; slots 6 to 8 are coin texts placed 0.2 above dust 3, 4
		// and 5, since i = 6 takes lg.optimize[6 - 3].
		for (int i = 0; i < 9; i++) lg.optimize[i] = i < 6 ? obj("dust" + i, null, 0, 0, false) : text("cointext" + i, lg.optimize[i - 3].transform, 0, 0.2f);
		lg.enemeytarget = new GameObject[9];
		for (int i = 0; i < 9; i++) lg.enemeytarget[i] = obj("targeticon" + i, hud, 2, 4.5f, false);
		lg.controlmask = 1 << controllayer;
		lg.terranmask = 1 << terranlayer;
		lg.sound = clips(8);
		lg.colorterran = new Color[14];
		// i = 0 gives (0.9, 0.6, 0.3) and i = 13 gives (0.25, 0.21, 0.56).
		for (int i = 0; i < 14; i++) lg.colorterran[i] = new Color(0.9f - i * 0.05f, 0.6f - i * 0.03f, 0.3f + i * 0.02f, 1);
		lg.mineral = sprites("mineral", 11);
		// Eleven prices, one per mineral sprite; damage_monster has five values, one per monster
		// prefab.
		lg.costmineral = new int[] { 20, 40, 30, 60, 50, 80, 10, 100, 120, 150, 200 };
		lg.damage_monster = new int[] { 10, 10, 15, 20, 15 };
		// Inspector values: monsters are common enough to meet below 100 m.
		lg.rand_chancenemey = 30;
		// This is the same array, not a copy, so lunageme sees every slot, including any written
		// later.
		lg.gameobj = go;
		h.lg = lg;
		h.gmaincontrol = go[70];
		lgo.SetActive(true);
	}

	GameObject item(string name, Transform prefabs)
	{
		GameObject g = obj(name, prefabs, 0, 0);
		CircleCollider2D c = add<CircleCollider2D>(g);
		c.radius = 0.15f;
		c.isTrigger = true;
		return g;
	}
	static Sprite[] sprites(string name, int n)
	{
		Sprite[] s = new Sprite[n];
		for (int i = 0; i < n; i++) s[i] = sprite(name + i);
		return s;
	}
	static AudioClip[] clips(int n)
	{
		AudioClip[] a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = new AudioClip { name = "clip" + i };
		return a;
	}
}
