/*
 * A laser beam that stretches along local y at 120 units/s from zero, then zeroes its scale and
 * deactivates once scaley exceeds max_delta. On trigger contact it damages the hero, an object
 * tagged enemey or mainenemey, spawns an effect and resets. lunagame must carry lunageme, and
 * damage and max_delta are set by other scripts.
 */
using UnityEngine;

public class liser : MonoBehaviour {	
	public GameObject lunagame;	
	public float scaley;		
	public float damage;	
	public float max_delta = 50;
	Vector3 v3Temp;
	/// <summary>
	/// Resets and deactivates the beam; OnEnable zeroes it again so a reused beam grows from zero.
	/// </summary>
	void init_obj(){
		scaley = 0;
		gameObject.transform.localScale = vSetGetVector3(gameObject.transform.localScale.x, 0, gameObject.transform.localScale.z);
		gameObject.SetActive(false);
	}
	void OnEnable(){
		scaley = 0;
		gameObject.transform.localScale = vSetGetVector3(gameObject.transform.localScale.x, 0, gameObject.transform.localScale.z);
	}

	// Update is called once per frame
	void Update () {
		// scaley is advanced inside the argument. At deltaTime 0.02 it gains 2.4 per frame, so it
		// passes 50 after about 21 frames.
		gameObject.transform.localScale = vSetGetVector3(gameObject.transform.localScale.x, scaley+= 120 * Time.deltaTime, gameObject.transform.localScale.z);
		if(scaley>max_delta)
			init_obj();
	}
	void OnTriggerEnter2D(Collider2D col) {				
		if (!col) return;		
		lunageme lunascena = lunagame.GetComponent<lunageme> ();					
		if (col.gameObject.name == "mainhero") {
			lunascena.energey_min_damage (damage,true);
			// If energy drops below 0 after the hit, the hero is sent through Teleport_hero(0) and
			// the storage is cleared.
			if (lunascena.inter_energy < 0) {
				lunascena.Teleport_hero (0);
				lunascena.clear_storage ();
			}
			GameObject pgame_puf = (GameObject)Instantiate (lunascena.gameobj[53], vSetGetVector3(col.gameObject.transform.position.x, col.gameObject.transform.position.y, -10), Quaternion.identity);
			Destroy (pgame_puf, 1.5f);	
			init_obj();
		}else  if (col.gameObject.tag == "enemey") {
			col.gameObject.GetComponent<enemey> ().min_healt(damage);
			GameObject pgame_puf = (GameObject)Instantiate (lunascena.gameobj[62], vSetGetVector3(col.gameObject.transform.position.x, col.gameObject.transform.position.y, -10), Quaternion.identity);				
			Destroy (pgame_puf, 1.5f);			
			init_obj();
			lunascena.play_sound (3);
		} else if (col.gameObject.name == "mainenemey") {
			col.gameObject.GetComponent<aienemey> ().min_damage(damage);
			GameObject pgame_puf = (GameObject)Instantiate (lunascena.gameobj[62], vSetGetVector3(col.gameObject.transform.position.x, col.gameObject.transform.position.y, -10), Quaternion.identity);				
			Destroy (pgame_puf, 1.5f);			
			init_obj();
			lunascena.play_sound (3);
		}
	}	
	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
}
