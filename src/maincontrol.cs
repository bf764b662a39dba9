using UnityEngine;

/// <summary>
/// The main control object's state and sounds. type_game is Global.typeGame itself: 0 play,
/// 1..7 the other screens.
/// </summary>
public class maincontrol : MonoBehaviour
{
	public AudioClip[] sound;

	public int type_game
	{
		get { return Global.typeGame; }
		set { Global.typeGame = value; }
	}

	public void play_sound(int id, float volume)
	{
		if(!Global.sound_onoff) return;
		AudioSource.PlayClipAtPoint(sound[id], transform.position, volume);
	}

	// Writes the values that last between games: coins, total score, upgrades and stored minerals.
	public void save_game()
	{
		PlayerPrefs.SetInt("num_monet", Global.num_monet);
		PlayerPrefs.SetInt("score_all_game", Global.score_all_game);
		for(int i = 0; i < Global.upgrade_game.Length; i++) {
			PlayerPrefs.SetInt("upgrade_game" + i, Global.upgrade_game[i]);
			PlayerPrefs.SetInt("upgrade_add_game" + i, Global.upgrade_add_game[i]);
			PlayerPrefs.SetInt("mineral_game" + i, Global.mineral_game[i]);
		}
		PlayerPrefs.Save();
	}
}
