/*
 * Checks the game's rules through the play helpers. Each fact builds a fresh scene with start(),
 * usually sets the rival aside with norival(), then changes Global counters or lunageme fields,
 * runs frames or touches, and asserts on fields, tile names, animator states and scene objects.
 * The facts share the static scene and the Global values, so they rely on start() resetting them
 * and on the assembly-wide switch that turns off parallel test runs. Scene objects are reached by
 * index through go(i), so every index asserted here depends on scene.build.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static play;

// The rules and branches that the jobs rest on, related cases grouped.
public class rules
{
	[Fact]
	public void digging_costs_and_limits()
	{
		start();
		norival();
		// With upgrade slot 0 at 10, one dig is expected to take only 0.01 from the full 100
		// energy.
		Global.upgrade_game[0] = 10;
		touch("down");
		Assert.Equal(100 - 0.01f, lg.inter_energy, 3);

		Transform t = under();
		// With 0.4 energy the dig must fail, so the tile under the hero keeps its Grunt name.
		lg.inter_energy = 0.4f;
		touch("down");
		Assert.Equal("Grunt", t.name);

		lg.inter_energy = 50;
		// With object 2 just below the hero's feet, the dig is refused even with 50 energy.
		go(2).transform.position = new Vector3(0, heropos.y - 0.5f, 0);
		touch("down");
		Assert.Equal("Grunt", t.name);

		go(2).transform.position = new Vector3(0, -100, 0);
		// Storage sits at the 100 cap seen in the storage test, so the dug mineral empties its
		// tile to Void but adds no level money, only 4 to inter_score.
		lg.inter_storage = 100;
		mineral(t, 2);
		touch("down");
		Assert.Equal("Void", t.name);
		Assert.Equal(0, Global.num_monet_level);
		Assert.Equal(4, lg.inter_score);
	}

	[Fact]
	public void storage_load_cap_and_warning()
	{
		start();
		norival();
		Global.upgrade_game[1] = 2;
		// With upgrade slot 1 at 2, a load of 10 stores 9 and sets animator 40 to energyup.
		lg.control_storagy(10);
		Assert.Equal(9, lg.inter_storage, 3);
		Assert.Equal(hash("energyup"), anim(40));
		Global.upgrade_game[1] = 30;
		lg.control_storagy(10);
		Assert.Equal(10, lg.inter_storage, 3);
		Global.upgrade_game[1] = 0;
		// lastClip is cleared first, so the assert sees only the clip played by this call.
		AudioSource.lastClip = null;
		lg.control_storagy(85);
		Assert.Equal(95, lg.inter_storage, 3);
		Assert.Equal(hash("lowstart"), anim(40));
		Assert.Equal(lg.sound[7], AudioSource.lastClip);
		// A further 10 stops at 100, the cap without add-ons.
		lg.control_storagy(10);
		Assert.Equal(100, lg.inter_storage, 3);
		Global.upgrade_add_game[5] = 1;
		// OnEnable is sent again after add-on slot 5 is set, and the cap then allows 130.
		lg.gameObject.SendMessage("OnEnable", null);
		lg.control_storagy(30);
		Assert.Equal(130, lg.inter_storage, 3);
	}

	[Fact]
	public void hard_landing_depth_and_camera()
	{
		start();
		norival();
		// Lifted 3 units, the hero must land back at 2.2 and lose between 12 and 16 energy.
		go(8).transform.position = heropos + new Vector3(0, 3, 0);
		frames(40);
		Assert.Equal(2.2f, heropos.y, 2);
		Assert.InRange(lg.inter_energy, 100 - 2 * 8f, 100 - 2 * 6f);

		float depth = lg.inter_posmetrov;
		touch("down");
		touch("down");
		Assert.True(heropos.y < 1.3f);
		// Depth grows by 5 per 0.5 unit dug. For example, going from 2.2 to 1.2 gives (int)(2.0 +
		// 0.01) = 2 steps, so 10 more; the 0.01 keeps a float such as 1.999 from dropping a step.
		Assert.Equal(depth + 5 * (int)((2.2f - heropos.y) / 0.5f + 0.01f), lg.inter_posmetrov);

		go(8).transform.position = new Vector3(5.2f, 2.2f, 0);
		frames(2);
		touch("right", 20);
		Assert.True(Camera.main.transform.position.x < heropos.x - 0.3f);
	}

	[Fact]
	public void money_gap_when_the_rival_leads()
	{
		start();
		norival();
		Global.num_monet_level = 100;
		Global.num_monet_ai = 1000;
		frames(1);
		Assert.True(go(100).activeSelf);
		Assert.False(go(101).activeSelf);
		// The rival leads by 900, so bar 100 shows with an x scale of 0.46 * 900 / 2000 = 0.207.
		Assert.Equal(0.46f * 900 / 2000, go(100).transform.localScale.x, 3);
		Assert.Equal(0, s.main.type_game);
		// A rival total above 2000 must switch the game to type 7 and set the rival's money back
		// to 2000.
		Global.num_monet_ai = 2200;
		frames(1);
		Assert.Equal(7, s.main.type_game);
		Assert.Equal(2000, Global.num_monet_ai);
	}

	[Fact]
	public void star_thresholds()
	{
		start(14);
		norival();
		lg.rand_terran_mineral = 0;
		Assert.Equal(25, go(94).transform.children().Count);
		int[] stars = new int[17];
		for (int i = 1; i < stars.Length; i++)
		{
			// Each pass makes the tile under the hero mineral 0, digs it with a short press, and
			// empties storage so that storage never fills.
			mineral(under(), 0);
			touch("down", 2, 20);
			lg.inter_storage = 0;
			stars[i] = lg.num_star_level;
		}
		// Past 30%, 60% and 90% of 70% of the 25 placed minerals: 5.25, 10.5 and 15.75.
		Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { stars[5], stars[6], stars[10], stars[11], stars[15], stars[16] });
	}

	[Fact]
	public void monster_patrol_fire_and_double_damage()
	{
		start();
		norival();
		enemey m = spawnmonster(0, 3, 0.3f);
		// The monster starts 3 units right of the hero, with a copy of object 3 at 3.6; its x must
		// fall within 20 frames.
		Object.Instantiate(go(3), heropos + new Vector3(3.6f, 0.3f, 0), Quaternion.identity);
		float x = m.transform.position.x;
		frames(20);
		Assert.True(m.transform.position.x < x);

		Object.Destroy(m.gameObject);
		// Monster 2, two units away, must stop and cost more than 10 energy within 12 frames.
		m = spawnmonster(2, 2, 0.2f);
		float e = lg.inter_energy;
		frames(12);
		Assert.True(m.stop);
		Assert.True(lg.inter_energy < e - 10);

		// With add-on slot 7 set, the damage from equal hits of 5 must vary between 5 and 10 and
		// take no other value.
		Global.upgrade_add_game[7] = 1;
		float[] hits = new float[6];
		for (int i = 0; i < hits.Length; i++)
		{
			float h = m.healt;
			m.min_healt(5);
			hits[i] = h - m.healt;
		}
		Assert.Contains(5f, hits);
		Assert.Contains(10f, hits);
		Assert.True(hits.All(h => h == 5 || h == 10));
	}

	[Fact]
	public void world_ranges_attacks_and_auras()
	{
		start();
		norival();
		// Of two identical items, only the one about 1.4 units away stays active; the one 6 units
		// away is switched off.
		GameObject far = spawn(lg.gameitem[0], "gel3", heropos + new Vector3(6, 0, 0));
		GameObject near = spawn(lg.gameitem[0], "gel3", heropos + new Vector3(1, 1, 0));
		frames(3);
		Assert.False(far.activeSelf);
		Assert.True(near.activeSelf);

		// Monster 4 near the hero turns on object 51 and halves real_herospeed. Both return once
		// it is 6 units away.
		enemey ice = spawnmonster(4, -2, 2);
		frames(3);
		Assert.True(go(51).activeSelf);
		Assert.Equal(0.5f, lg.real_herospeed, 3);
		ice.transform.position = heropos + new Vector3(-6, 0, 0);
		frames(3);
		Assert.False(go(51).activeSelf);
		Assert.Equal(1, lg.real_herospeed, 3);

		Global.upgrade_add_game[3] = 1;
		Global.upgrade_add_game[4] = 1;
		// With add-on slots 3 and 4 set, monster 1 above the hero must lose health and move at
		// speed 0.2.
		enemey m = spawnmonster(1, 0, 3.5f);
		frames(10);
		Assert.True(m.healt < 100);
		Assert.Equal(0.2f, m.speed, 3);

		enemey rocketeer = spawnmonster(3, 0, 3.8f);
		float e = lg.inter_energy;
		frames(40);
		Assert.True(lg.inter_energy <= e - lg.damage_monster[3]);
	}

	[Fact]
	public void rival_levels_armour_attack_and_death()
	{
		start();
		Global.select_level = 4;
		s.rival.init_star_ai();
		Assert.Equal(0.7f, s.rival.speed, 3);
		Assert.Equal(0.9f, s.rival.armour, 3);
		Assert.Equal(7000, Global.num_raznicamonet);
		Assert.Equal("$7000", text(102));
		Global.select_level = 12;
		s.rival.init_star_ai();
		Assert.Equal(1, s.rival.type_weapon);
		Assert.Equal(0.6f, s.rival.armour, 3);
		Assert.Equal(15000, Global.num_raznicamonet);
		Assert.Equal(s.rival.faceai[3], go(95).GetComponent<SpriteRenderer>().sprite);

		// At armour 0.6, 50 damage leaves 100 - 50 * 0.6 = 70 life.
		s.rival.min_damage(50);
		Assert.Equal(70, s.rival.life, 3);
		Global.num_monet_ai = 1000;
		// Damage past the remaining life must cost the rival 400 money, restore life to 100, and
		// put it 1.3 below teleportpos.
		s.rival.min_damage(200);
		Assert.Equal(600, Global.num_monet_ai);
		Assert.Equal(100, s.rival.life);
		Assert.Equal(s.rival.teleportpos.transform.position.y - 1.3f, go(99).transform.position.y, 3);
		s.rival.min_damage(200);
		Assert.Equal(200, Global.num_monet_ai);
		// Money stops at 0 and does not go below it; one frame later three nlodead objects sit
		// under object 47.
		s.rival.min_damage(200);
		Assert.Equal(0, Global.num_monet_ai);
		frames(1);
		Assert.Equal(3, go(47).transform.children().Count(t => t.name == "nlodead"));

		go(99).transform.position = heropos + new Vector3(3, 0, 0);
		float e = lg.inter_energy;
		frames(60);
		Assert.True(lg.inter_energy <= e - 43);

		// With the laser child off, weapon type 2 at 3 units must cost between 14 and 15 energy
		// over 60 frames.
		go(99).transform.FindChild("laser").gameObject.SetActive(false);
		Global.select_level = 2;
		s.rival.init_star_ai();
		Assert.Equal(2, s.rival.type_weapon);
		go(99).transform.position = heropos + new Vector3(3, 0, 0);
		lg.inter_energy = 100;
		frames(60);
		Assert.InRange(lg.inter_energy, 85, 86);
	}

	[Fact]
	public void rival_ends_the_round_and_goes_home_full()
	{
		start();
		s.rival.maxsizesclad = 1;
		// With maxsizesclad at 1, the test waits up to 600 frames for the mineral nearest the
		// rival to be dug. After that the rival must be back under its teleport point.
		Transform mineral = go(94).transform.children().OrderBy(t => Vector2.Distance(t.position, go(99).transform.position)).First();
		int n = 0;
		while (mineral.name == "GruntMineral" && n++ < 600) frames(1);
		frames(30);
		Assert.Equal(s.rival.teleportpos.transform.position.y - 1.3f, go(99).transform.position.y, 1);

		// Only the first child stays a mineral. The round must end as type 7 while the rival has
		// more money, and as type 2 once the player has 1000.
		foreach (Transform t in go(94).transform.children().Skip(1)) t.name = "Void";
		Global.num_monet_level = 0;
		Global.num_monet_ai = 10;
		for (n = 0; n < 900 && s.main.type_game == 0; n++) frames(1);
		Assert.Equal(7, s.main.type_game);
		Global.typeGame = 0;
		Global.num_monet_level = 1000;
		for (n = 0; n < 900 && s.main.type_game == 0; n++) frames(1);
		Assert.Equal(2, s.main.type_game);
	}

	[Fact]
	public void ads_only_after_play_and_only_on_android()
	{
		int loaded = 0, opened = 0;
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", () => loaded++);
		SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", () => opened++);
		Global.typeGame = 5;
		Global.level_active = -1;
		AndroidJavaObject.calls.Clear();
		Application.isEditor = false;
		Application.platform = RuntimePlatform.Android;
		// The scene is built without start() and its settle frames; with level_active at -1, type
		// 5 must raise no ad event.
		s = scene.build(3);
		Global.typeGame = 5;
		frames(5);
		Assert.Equal(0, loaded + opened);

		start();
		// On a Windows editor platform, type 5 must open no interstitial.
		Application.platform = RuntimePlatform.WindowsEditor;
		Global.typeGame = 5;
		frames(5);
		Assert.Equal(0, opened);
	}
}
