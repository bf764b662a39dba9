/*
 * Static fields carry the game's state across scenes: coins for the player, the current level and
 * the rival, the total score, the chosen and active level, the settings flags, and eight-slot
 * arrays for upgrades and minerals. maincontrol.save_game writes these arrays to PlayerPrefs with
 * one key per slot. Each text array has a single entry, so only language 0 has text.
 */
using UnityEngine;

/// <summary>
/// The game's shared state between scenes and its texts, one entry per language (0 English).
/// </summary>
public static class Global
{
	// Upgrade levels bought at the base, add-on upgrades, and stored minerals by colour slot.
	public static int[] upgrade_game = new int[8];
	public static int[] upgrade_add_game = new int[8];
	public static int[] mineral_game = new int[8];
	public static int num_monet;
	public static int num_monet_level;
	public static int num_monet_ai;
	public static int num_raznicamonet;
	public static int score_all_game;
	public static int select_level;
	// -1 so the first init_stage builds the selected level.
	public static int level_active = -1;
	public static int Select_Language;
	/// <summary>
	/// maincontrol.type_game reads and writes this field directly, so the two always agree.
	/// </summary>
	public static int typeGame;
	public static int social_game;
	/// <summary>
	/// When this is false, maincontrol.play_sound returns before playing anything.
	/// </summary>
	public static bool sound_onoff = true;
	public static bool jostick_onoff;
	public static bool star_send;

	public static string[] text_control = { "Tap the arrows to move and dig" };
	public static string[] txt_energy = { "Energy" };
	public static string[] txt_status = { "Status" };
	public static string[] txt_storge = { "Storage" };
	public static string[] text_lowenergy = { "Low energy" };
	public static string[] text_full = { "Full" };
	public static string[] text_glubina = { "Depth" };
	public static string[] txt_artefact = { "Artefact" };
	public static string[] mineral1 = { "Sapphire" };
	public static string[] mineral2 = { "Diamond" };
	public static string[] mineral3 = { "Ruby" };
	public static string[] mineral4 = { "Gold" };
	public static string[] mineral5 = { "Stone" };
	public static string[] mineral6 = { "Iridium" };
	public static string[] mineral7 = { "Luminite" };
	public static string[] mineral8 = { "Carbon" };
	public static string[] mineral9 = { "Energy crystal" };
	public static string[] str_alert = { "Quit" };
	public static string[] str_you_sure = { "Are you sure?" };
	public static string[] str_quit = { "Quit" };
	public static string[] str_return = { "Return" };
	public static string[] str_lider = { "Leaderboard" };
	public static string[] str_inter_lider = { "Leader" };
}
