/*
 * Runs each gameplay job through the Engine stub, from start() on, so every frame follows
 * Engine.Step's order: Start, physics and contact messages, mouse messages, Update, coroutines,
 * then the destroys that have fallen due. The tests drive the scene with the statically imported
 * play helpers. Then they read scene objects, HUD text and the static Global, quest, PlayerPrefs
 * and GooglePlayManager state. That state is static, so many tests snapshot a counter before
 * acting and compare against that snapshot, not against an absolute value. A destroyed Object
 * converts to false, which lets Assert.False(obj) check removal.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static play;

// One test a job of ../shared/jobs.md, run from its start through the scene as the engine joins it.
public class jobs
{
	[Fact]
	public void level_build()
	{
		start();
		Assert.Equal("Energy", text(26));
		Assert.Equal("Depth", text(41));
		Color voidcolor = go(6).GetComponent<SpriteRenderer>().color;
		int voids = 0;
		// foreach over a Transform walks its children by live index. Each tile in the first chunk
		// must be either a Void tile in the void colour read above or ground in the first terran
		// colour.
		foreach (Transform t in go(5).transform.FindChild("terran0"))
		{
			Color c = t.GetComponent<SpriteRenderer>().color;
			if (t.name == "Void") voids++;
			Assert.True(t.name == "Void" ? c == voidcolor : c == lg.colorterran[0]);
		}
		Assert.True(voids > 0);
		// All() is true on an empty sequence, so the NotEmpty check on the next line is what gives
		// this check any force.
		Assert.True(go(94).transform.children().All(t => t.name == "GruntMineral" && t.FindChild("mineral").gameObject.activeSelf));
		Assert.NotEmpty(go(94).transform.children());
		// Digging down makes more ground, row after row, over no tile already laid.
		for (int i = 0; i < 4; i++) touch("down");
		// Gathers every tile: the children of each chunk plus the GruntMineral tiles.
		var tiles = go(5).transform.children().SelectMany(c => c.children()).Concat(go(94).transform.children());
		Assert.True(tiles.Count() > lg.terran_num_start_game);
		// The tile count equals the count of distinct positions only if no two tiles share a world
		// position.
		Assert.Equal(tiles.Count(), tiles.Select(t => t.position).Distinct().Count());

		// Since select_level is 1, the test expects the label LV:2 after the stage is built. The
		// 300 rival money must be reset to 0 by init_stage.
		Global.select_level = 1;
		Global.num_monet_ai = 300;
		lg.rand_chancegeley = 1000;
		lg.clear_stage();
		lg.init_stage(500, 1);
		Assert.True(go(47).transform.children().Count(t => t.name == "gel3" && !t.gameObject.activeSelf) >= lg.terran_num_start_game);
		Assert.Equal(0, Global.num_monet_ai);
		Assert.Equal("LV:2", text(96));
		Assert.Equal(go(84).transform.position, heropos);
		// After one frame, a second init_stage must leave the number of chunks unchanged, so a
		// rebuild does not stack new chunks on old ones.
		frames(1);
		int chunks = go(5).transform.children().Count;
		lg.init_stage(500, 1);
		Assert.Equal(chunks, go(5).transform.children().Count);
	}

	[Fact]
	public void hero_controls()
	{
		start();
		Vector3 h0 = heropos;
		touch("right");
		Assert.True(heropos.x > h0.x + 0.2f);
		float e = lg.inter_energy;
		// While up is held, the body must be kinematic, which Physics2D.Step skips, so gravity
		// does not act. The hero must also have risen and spent 0.2 energy. The third argument of
		// Assert.Equal compares to 3 decimal places.
		press(s.named["up"], 10);
		Assert.True(go(12).activeSelf);
		Assert.True(go(13).GetComponent<Rigidbody2D>().isKinematic);
		Assert.True(heropos.y > h0.y + 0.2f);
		Assert.Equal(e - 0.2f, lg.inter_energy, 3);
		// After release, 30 frames let Physics2D.Step drop the body and rest it on the collider
		// under its foot, back at the starting height.
		Input.mouseHeld = false;
		frames(30);
		Assert.False(go(12).activeSelf);
		Assert.False(go(13).GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal(h0.y, heropos.y, 3);
	}

	[Fact]
	public void digging()
	{
		start();
		norival();
		Transform t = under(), below = at(t.position.x, t.position.y - 0.5f);
		Assert.Equal("Grunt", below.name);
		Assert.False(below.FindChild("upgrunt").gameObject.activeSelf);
		float e = lg.inter_energy;
		// One dig must turn the tile under the hero into Void, score 2, cost 1 energy, show the
		// upgrunt edge of the tile below and make that tile the new one under the hero.
		touch("down");
		Assert.Equal("Void", t.name);
		Assert.Equal(2, lg.inter_score);
		Assert.Equal(e - 1, lg.inter_energy, 3);
		Assert.True(below.FindChild("upgrunt").gameObject.activeSelf);
		Assert.Equal(below, under());

		// The tile is given 3 mineral units. The expected score 37 is the first dig's 2, plus 5,
		// plus 10 for each of the 3 units. Total energy spent reaches 3.
		mineral(below, 3);
		touch("down");
		Assert.Equal(2 + 5 + 3 * 10, lg.inter_score);
		Assert.Equal(60, Global.num_monet_level);
		Assert.Equal(60, Global.num_monet);
		Assert.Equal(10, lg.inter_storage);
		Assert.Equal(2, Global.mineral_game[1]);
		Assert.Equal(e - 3, lg.inter_energy, 3);
		Assert.Equal("60", text(98));
		Assert.Contains("$60", lg.optimize.Skip(6).Select(o => o.GetComponent<TMPro.TextMeshPro>().text));
	}

	[Fact]
	public void hud_gauges()
	{
		start();
		norival();
		lg.inter_energy = 50;
		lg.inter_storage = 30;
		lg.inter_score = 12;
		Global.num_monet = 7;
		lg.num_nlo_head = 2;
		frames(1);
		Assert.Equal("50%", text(29));
		Assert.Equal(0.475f, go(34).transform.localScale.x, 3);
		Assert.Equal("30%", text(31));
		Assert.Equal(0.282f, go(36).transform.localScale.x, 3);
		Assert.Equal("12/7$", text(30));
		Assert.Equal(lg.inter_posmetrov.ToString(), text(44));
		// Setting num_nlo_head to 2 must activate exactly the first two of the five indicators.
		Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(72, 5).Select(i => go(i).activeSelf));
		Assert.Equal(0, s.main.type_game);

		// At 1500 level money the bar scale must be 0.46 * 1500 / 2000 = 0.345. At 2600 the test
		// expects type_game 2 and the money clamped to 2000.
		Global.num_monet_level = 1500;
		frames(1);
		Assert.True(go(101).activeSelf);
		Assert.Equal(0.46f * 1500 / 2000, go(101).transform.localScale.x, 3);
		Global.num_monet_level = 2600;
		frames(1);
		Assert.Equal(2, s.main.type_game);
		Assert.Equal(2000, Global.num_monet_level);
	}

	[Fact]
	public void timed_tick()
	{
		start();
		norival();
		Global.upgrade_game[0] = 2;
		lg.inter_energy = 50;
		lg.inter_storage = 95;
		go(21).GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		// lastClip is cleared so the sound assertion below sees only a clip played during the
		// wait.
		AudioSource.lastClip = null;
		int n = 0;
		while (lg.inter_energy == 50 && n++ < 100) frames(1);
		Assert.InRange(n, 60, 80);
		Assert.Equal(52, lg.inter_energy);
		Assert.Equal(lg.sound[7], AudioSource.lastClip);
		Assert.False(go(19).activeSelf);
	}

	[Fact]
	public void interface_buttons()
	{
		start();
		touch("buttonupgradebase");
		Assert.Equal(3, s.main.type_game);
		touch("buttonmap");
		Assert.Equal(5, s.main.type_game);
		Global.typeGame = 0;

		Global.upgrade_game[4] = 1;
		Global.upgrade_add_game[2] = 1;
		// SendMessage runs OnEnable directly through Engine.Call, so the behaviour's OnEnable runs
		// again with the upgrade counts set just above.
		lg.gameObject.SendMessage("OnEnable", null);
		frames(2);
		Assert.True(go(59).activeSelf && go(85).activeSelf);
		// Quest counter 256 is read first, so the check counts exactly one more rival death from
		// the rocket, whatever earlier tests left in the static array.
		int rivaldeaths = quest.num_acept[256];
		touch("InterRoket", 2, 40);
		Assert.Equal(0, Global.upgrade_game[4]);
		Assert.False(go(59).activeSelf);
		Assert.Equal(rivaldeaths + 1, quest.num_acept[256]);

		int teleports = go(47).transform.children().Count(t => t.name == "teleport");
		// Using the portal must add one teleport child and spend the portal upgrade.
		touch("InterPortal", 2, 2);
		Assert.Equal(teleports + 1, go(47).transform.children().Count(t => t.name == "teleport"));
		Assert.Equal(0, Global.upgrade_add_game[2]);
		Assert.False(go(85).activeSelf);
	}

	[Fact]
	public void laser_beam()
	{
		start();
		Global.upgrade_game[2] = 1;
		frames(2);
		Assert.Equal(go(99).transform, lg.enemey_target);
		float e = lg.inter_energy;
		touch("InterLaser", 3, 30);
		Assert.Equal(90, s.rival.life);
		Assert.Equal(e - 1, lg.inter_energy, 3);
		Assert.False(go(13).transform.FindChild("laser").gameObject.activeSelf);

		liser beam = go(99).transform.FindChild("laser").GetComponent<liser>();
		lg.create_laser_attack(beam.transform, go(40).transform, 30);
		beam.max_delta = 10;
		frames(2);
		Assert.Equal(8, beam.transform.localScale.y, 2);
		// When the beam is inactive, create_laser_attack must leave its length at 0, and three
		// frames later the beam must still be inactive.
		beam.gameObject.SetActive(false);
		lg.create_laser_attack(beam.transform, go(40).transform, 30);
		Assert.Equal(0, beam.transform.localScale.y);
		frames(3);
		Assert.False(beam.gameObject.activeSelf);

		lg.inter_energy = 20;
		lg.inter_storage = 40;
		go(8).transform.position = new Vector3(-3, 2.2f, 0);
		// SendMessage hands the hero's collider straight to the beam's OnTriggerEnter2D with no
		// physics overlap. The test expects energy refilled to 100, storage emptied and the hero
		// moved to go(84)'s x.
		beam.gameObject.SendMessage("OnTriggerEnter2D", go(13).GetComponent<BoxCollider2D>());
		Assert.Equal(100, lg.inter_energy);
		Assert.Equal(0, lg.inter_storage);
		Assert.Equal(go(84).transform.position.x, heropos.x, 3);

		enemey m = spawnmonster(1, 0, 4);
		beam.gameObject.SendMessage("OnTriggerEnter2D", m.GetComponent<Collider2D>());
		Assert.Equal(70, m.healt);
	}

	[Fact]
	public void rocket()
	{
		start();
		norival();
		enemey m = spawnmonster(1, 0, 3);
		GameObject r = lg.creat_roketa(go(8).transform, m.gameObject, true);
		r.GetComponent<roket>().damage = 30;
		// Thirty frames let the rocket reach the monster, deal its 30 damage and be destroyed.
		// Assert.False(r) holds once Kill has marked it destroyed at the end of a Step.
		frames(30);
		Assert.Equal(70, m.healt);
		Assert.False(r);

		float e = lg.inter_energy;
		// In the reverse direction, a rocket sent at the hero must cost energy equal to its
		// damage.
		r = lg.creat_roketa(m.transform, go(8), false);
		r.GetComponent<roket>().damage = 20;
		frames(30);
		Assert.Equal(e - 20, lg.inter_energy, 3);
		Assert.False(r);
	}

	[Fact]
	public void monster()
	{
		start();
		norival();
		enemey m = spawnmonster(0, 0, 4);
		frames(2);
		float x = m.transform.position.x;
		frames(10);
		Assert.True(m.transform.position.x > x);
		int accepted = quest.num_acept[0];
		// Taking 40 must leave 60. The second hit of 60 kills the monster, which is gone by the
		// end of the next frame, counts quest 0 and leaves an nlodead item.
		m.min_healt(40);
		Assert.Equal(60, m.healt);
		m.min_healt(60);
		frames(1);
		Assert.False(m);
		Assert.Equal(accepted + 1, quest.num_acept[0]);
		Assert.Contains(go(47).transform.children(), t => t.name == "nlodead");
	}

	[Fact]
	public void world_manager()
	{
		start();
		norival();
		int accepted = quest.num_acept[255];
		lg.inter_energy = 50;
		// The gel3 spawned on the hero must be taken within three frames, raising energy from 50
		// to 75 within one decimal.
		GameObject gel = spawn(lg.gameitem[0], "gel3", go(13).transform.position);
		frames(3);
		Assert.False(gel);
		Assert.Equal(75, lg.inter_energy, 1);
		Assert.Equal(accepted + 1, quest.num_acept[255]);

		go(8).transform.position = new Vector3(2, 2.2f, 0);
		frames(2);
		spawn(lg.gameitem[1], "teleport", go(13).transform.position);
		frames(3);
		Assert.Equal(go(84).transform.position.x, heropos.x, 3);

		enemey m = spawnmonster(0, 2, 0.5f);
		float e = lg.inter_energy;
		frames(4);
		Assert.True(lg.inter_energy < e);
		Assert.True(go(50).activeSelf);
		Assert.Equal(m.transform, lg.enemey_target);
	}

	[Fact]
	public void rival_miner()
	{
		start(5);
		Transform mineral = go(94).transform.children().OrderBy(t => Vector2.Distance(t.position, go(99).transform.position)).First();
		int cost = lg.costmineral[lg.get_id_resurs(mineral.FindChild("mineral").GetComponent<SpriteRenderer>().sprite)];
		int n = 0;
		while (mineral.name == "GruntMineral" && n++ < 600) frames(1);
		Assert.Equal("Void", mineral.name);
		Assert.Equal((int)(cost * 0.7f), Global.num_monet_ai);
		Assert.Equal(Global.num_monet_ai.ToString(), text(97));
	}

	[Fact]
	public void hero_pickups()
	{
		start();
		norival();
		Global.num_monet = 100;
		spawn(go(68), "nlodead", go(13).transform.position + new Vector3(0.2f, 0, 0));
		frames(2);
		Assert.Equal(400, Global.num_monet_level);
		Assert.Equal(500, Global.num_monet);
		Assert.Equal(100, lg.inter_score);
		Assert.Equal(5, lg.inter_storage);

		// Instantiate places the clone at the scene root under the name "(Clone)", so it is
		// renamed here. Its behaviours have started reset, so their Start runs in the next Step.
		GameObject head = (GameObject)Object.Instantiate(lg.gameitem[0], go(13).transform.position, Quaternion.identity);
		head.name = "nlohead";
		frames(2);
		Assert.Equal(4, lg.num_nlo_head);
		Assert.True(go(75).activeSelf);
		Assert.False(go(76).activeSelf);
		lg.num_nlo_head = 0;
		frames(1);
		Assert.Equal(2, s.main.type_game);

		// The new GameObject joins the scene roots. SendMessage passes its collider straight to
		// the hero's OnTriggerEnter2D.
		go(13).SendMessage("OnTriggerEnter2D", new GameObject("nlo_0").AddComponent<CircleCollider2D>());
		Assert.Equal(1, s.main.type_game);
	}

	[Fact]
	public void damage_and_teleport()
	{
		start();
		norival();
		Global.upgrade_add_game[0] = 2;
		Global.upgrade_add_game[6] = 1;
		// With these upgrades, a hit of 10 must cost 6.3 energy. With damage_defficulty at 2, the
		// same hit must cost twice that, 12.6.
		lg.energey_min_damage(10, true);
		Assert.Equal(100 - 6.3f, lg.inter_energy, 3);
		lg.damage_defficulty = 2;
		lg.energey_min_damage(10, false);
		Assert.Equal(100 - 6.3f - 12.6f, lg.inter_energy, 3);

		Global.num_monet_level = 1000;
		lg.inter_energy = 0;
		go(8).transform.position = new Vector3(4, 0, 0);
		// The first teleport must take level money from 1000 to 600, refill energy and put the
		// hero 1.19 below go(84). After three teleports, level money must end at 0.
		lg.Teleport_hero(0);
		Assert.Equal(600, Global.num_monet_level);
		Assert.Equal(100, lg.inter_energy);
		Assert.Equal(go(84).transform.position + new Vector3(0, -1.19f, 0), heropos);
		lg.inter_energy = 0;
		lg.Teleport_hero(0);
		lg.inter_energy = 0;
		lg.Teleport_hero(0);
		Assert.Equal(0, Global.num_monet_level);
		lg.inter_storage = 50;
		Global.mineral_game[3] = 4;
		lg.clear_storage();
		Assert.Equal(0, lg.inter_storage);
		Assert.Equal(0, Global.mineral_game[3]);
	}

	[Fact]
	public void options_button()
	{
		start();
		touch("buttonoptions");
		Assert.Equal(hash("openoption"), s.named["optionsmenu"].GetComponent<Animator>().state);
		Assert.Equal(s.main.sound[0], AudioSource.lastClip);
		Assert.Equal(0.3f, AudioSource.lastVolume);
		touch("buttonoptions");
		Assert.Equal(hash("optionsclose"), s.named["optionsmenu"].GetComponent<Animator>().state);
	}

	[Fact]
	public void leaderboard()
	{
		start();
		Global.score_all_game = 1234;
		int shown = SA_Singleton<GooglePlayManager>.instance.leaderBoardsShown;
		touch("buttonleader");
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Assert.Equal(shown + 1, SA_Singleton<GooglePlayManager>.instance.leaderBoardsShown);
		Transform avatar = s.score.avatar_leader[0].transform;
		Assert.True(avatar.gameObject.activeSelf);
		Assert.Equal("Leader", avatar.FindChild("txtleader").GetComponent<TMPro.TextMeshPro>().text);
		Assert.Equal("Player", avatar.FindChild("txtname").GetComponent<TMPro.TextMeshPro>().text);
		Assert.True(long.Parse(avatar.FindChild("txtscore").GetComponent<TMPro.TextMeshPro>().text) >= 1234);

		// A destroyed Highscore no longer answers a score load.
		Object.Destroy(s.score.gameObject);
		// Destroy queues the object at the current Time.time. Kill runs at the end of this Step
		// and calls OnDestroy on each of the object's behaviours.
		frames(1);
		avatar.gameObject.SetActive(false);
		SA_Singleton<GooglePlayManager>.instance.LoadTopScores("YOUR_LEADERBOARD_ID", GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 10);
		Assert.False(avatar.gameObject.activeSelf);
	}

	[Fact]
	public void android_flow()
	{
		int loaded = 0, opened = 0;
		// The listeners are added before start(), so the interstitial load raised while the scene
		// starts is counted.
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", () => loaded++);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", () => opened++);
		start();
		Assert.Contains(AndroidJavaObject.calls, c => c.Key == "setObjectName" && (string)c.Value[0] == "maincontrol");
		Assert.Equal(1, loaded);
		Global.score_all_game = 77;
		Global.typeGame = 5;
		frames(2);
		Assert.Equal(1, opened);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.state);
		Global.star_send = true;
		Global.score_all_game = 100000;
		frames(1);
		Assert.False(Global.star_send);
		Assert.Equal(100000, SA_Singleton<GooglePlayManager>.instance.best["YOUR_LEADERBOARD_ID"]["player"]);

		// Holding escape for five frames must open one dialog. A new press after a release must
		// open the second dialog, for 2 in total.
		Input.escapeHeld = true;
		frames(5);
		Input.escapeHeld = false;
		frames(1);
		Input.escapeHeld = true;
		frames(1);
		var dialogs = AndroidJavaObject.calls.Where(c => c.Key == "dialogBoxWithThreeButtons").ToList();
		Assert.Equal(2, dialogs.Count);
		Assert.Equal(new object[] { "Quit", "Are you sure?", "Quit", "Return", "Leaderboard", "", "Tag 002" }, dialogs[0].Value);
	}

	[Fact]
	public void dialog_answers()
	{
		start();
		string positive = null, negative = null, neutral = null;
		System.Action<string> p = t => positive = t, n = t => negative = t, u = t => neutral = t;
		Highscore.pressedPositiveEvent += p;
		Highscore.pressedNegativeEvent += n;
		Highscore.pressedNeutralEvent += u;
		int saves = PlayerPrefs.saves, shown = SA_Singleton<GooglePlayManager>.instance.leaderBoardsShown;
		go(70).SendMessage("pressedNegative", "Tag 002");
		go(70).SendMessage("pressedNeutral", "Tag 002");
		Assert.Equal(shown + 1, SA_Singleton<GooglePlayManager>.instance.leaderBoardsShown);
		go(70).SendMessage("pressedPositive", "Tag 002");
		// The handlers are removed right after the sends, so these lambdas do not stay on the
		// static events into later tests.
		Highscore.pressedPositiveEvent -= p;
		Highscore.pressedNegativeEvent -= n;
		Highscore.pressedNeutralEvent -= u;
		Assert.Equal(new[] { "Tag 002", "Tag 002", "Tag 002" }, new[] { positive, negative, neutral });
		Assert.Equal(saves + 1, PlayerPrefs.saves);
		// The first positive answer must save and set type_game 6 without quitting, even after 100
		// frames. A second positive answer saves again and must quit between 80 and 95 frames
		// later.
		Assert.Equal(6, s.main.type_game);
		frames(100);
		Assert.False(Application.quitted);
		go(70).SendMessage("pressedPositive", "Tag 002");
		Assert.Equal(saves + 2, PlayerPrefs.saves);
		frames(80);
		Assert.False(Application.quitted);
		frames(15);
		Assert.True(Application.quitted);
	}

	[Fact]
	public void native_dialogs_and_toasts()
	{
		start();
		s.score.dialogBoxWithOneButton("T", "M", "OK", "", "Tag 1");
		s.score.dialogBoxWithTwoButtons("T", "M", "Yes", "No", "", "Tag 2");
		s.score.toastLong("long");
		s.score.toastShort("short");
		var last = AndroidJavaObject.calls.Skip(AndroidJavaObject.calls.Count - 4).ToList();
		Assert.Equal(new[] { "dialogBoxWithOneButton", "dialogBoxWithTwoButtons", "toastLong", "toastShort" }, last.Select(c => c.Key));
		Assert.Equal(new object[] { "T", "M", "Yes", "No", "", "Tag 2" }, last[1].Value);
		Assert.Equal("short", last[3].Value[0]);
		// In the editor the toast must record no call, so the last recorded call still carries
		// "short".
		Application.isEditor = true;
		s.score.toastShort("editor");
		Assert.Equal("short", AndroidJavaObject.calls.Last().Value[0]);
	}

	[Fact]
	public void md5()
	{
		start();
		// The expected value is the MD5 digest of "abc" in uppercase hex, so Md5Sum must return
		// uppercase hex.
		Assert.Equal("900150983CD24FB0D6963F7D28E17F72", s.score.Md5Sum("abc"));
	}

	[Fact]
	public void main_control()
	{
		start();
		// type_game and Global.typeGame must follow each other in both directions.
		s.main.type_game = 4;
		Assert.Equal(4, Global.typeGame);
		Global.typeGame = 0;
		Assert.Equal(0, s.main.type_game);
		s.main.play_sound(1, 0.5f);
		Assert.Equal(s.main.sound[1], AudioSource.lastClip);
		Assert.Equal(0.5f, AudioSource.lastVolume);
		Global.num_monet = 321;
		Global.upgrade_game[5] = 2;
		Global.mineral_game[7] = 9;
		s.main.save_game();
		// Each array element is saved under its field name followed by its index.
		Assert.Equal(321, PlayerPrefs.GetInt("num_monet", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("upgrade_game5", 0));
		Assert.Equal(9, PlayerPrefs.GetInt("mineral_game7", 0));
	}

	[Fact]
	public void quests()
	{
		start();
		norival();
		// The counters are cloned first, so each kill is checked as one more than before. Counter
		// 0 must not move for kills of other types.
		int[] before = (int[])quest.num_acept.Clone();
		spawnmonster(3, 0, 4).min_healt(100);
		spawnmonster(4, 0, 5).min_healt(100);
		s.rival.min_damage(100);
		Assert.Equal(before[3] + 1, quest.num_acept[3]);
		Assert.Equal(before[4] + 1, quest.num_acept[4]);
		Assert.Equal(before[256] + 1, quest.num_acept[256]);
		Assert.Equal(before[0], quest.num_acept[0]);
	}
}
