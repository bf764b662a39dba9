/*
 * Every second frame, this shows children of one scene container near the hero and hides the rest.
 * For enemies in range it applies upgrade effects, drains the hero's energy, fires lasers and
 * launches rockets. All scene objects are reached through the lunageme component on objecscena[0],
 * with lock_control at the start of the pass and unlock_control at its end. The nearest enemy
 * within 5 units becomes lunascena.enemey_target, and gameobj[99] takes the target instead when
 * the hero is near it; the target marker and health text follow that choice. The final stage
 * toggles attack indicators and halves or restores real_herospeed, with push_speed carrying the
 * saved speed between frames.
 */
using UnityEngine;
using TMPro;

public class itemworld : MonoBehaviour
{

	
	/// <summary>
	/// Only element 0 is read here, and it must carry a lunageme component.
	/// </summary>
	public GameObject[] objecscena;//0	
	Vector3 v3Temp;
	Quaternion qTemp;
	Color cTemp;
	private float push_speed =0;
	/// <summary>
	/// Reset to 100 each pass, it holds the smallest enemy distance under 5 found so far.
	/// </summary>
	private float min_distance =0;
	/// <summary>
	/// Health value last written to the text; -1 after Start or after the target changes.
	/// </summary>
	private float pre_healt = 0;
	private int optimize =0;

	// Use this for initialization
	void Start () {
		pre_healt = -1;
		optimize = 0;
	}
	
	// Update is called once per frame
	void Update () {
		optimize++;
		// Work runs only on odd counts, so everything below happens on every second frame, and the
		// drains below count two frames' time.
		if(optimize%2==0)return;
		// Kind of attack in range: 1, 4 or 2. A later enemy in the loop overwrites an earlier one,
		// and the value drives the indicators after the loop.
		int n_monstr_attack = 0;
		
		GameObject main_hero = objecscena[0].GetComponent<lunageme>().gameobj[8];
		GameObject items = objecscena[0].GetComponent<lunageme>().gameobj[47];
		lunageme lunascena = objecscena[0].GetComponent<lunageme>();
		lunascena.lock_control();
		min_distance = 100;
	// The old target is kept to detect a change after the loop. Clearing enemey_target means only
	// an enemy found in this pass can become the target.
	Transform pre_target = lunascena.enemey_target;
	lunascena.enemey_target = null;
	
		
		foreach (Transform t_obj in items.transform) {			
			if (t_obj.name==items.name)continue;
			// Box test, not a circle: the hero at (0,0) keeps a child at (5,3) and hides one at
			// (6,0).
			if((Mathf.Abs(main_hero.transform.position.x-t_obj.position.x)<5.5f)&&(Mathf.Abs(main_hero.transform.position.y-t_obj.position.y)<10)){
				// These children are only re-shown and take no collider or combat handling.
				if (t_obj.name=="nlodead") {
					if(!t_obj.gameObject.activeSelf){	t_obj.gameObject.SetActive(true);
					}
					continue;						
				}
				// The collider is disabled so the zero-length ray at the child's own position
				// cannot return the child. It stays disabled when something else overlaps, unless
				// the child is an enemy.
				t_obj.GetComponent<CircleCollider2D>().enabled = false;
				RaycastHit2D hit = Physics2D.Raycast(t_obj.position, Vector2.zero);							
				if(t_obj.name=="enemey"){
					t_obj.gameObject.SetActive(true);	
					t_obj.GetComponent<CircleCollider2D>().enabled = true;
				}
				else if (!hit) {
					t_obj.gameObject.SetActive(true);					
					t_obj.GetComponent<CircleCollider2D>().enabled = true;
				}				
				// When the overlapping object sits exactly at gameobj[13]'s position, gel3 is
				// consumed and teleport calls Teleport_hero(0).
				if(hit && hit.transform.position==lunascena.gameobj[13].transform.position){
					if (t_obj.name=="gel3"){
					
					// gel3 accepts quest 255, adds 25 to inter_energy and destroys the child. The
					// spawned effects are destroyed after 1.5 s.
					quest.QuestAcept(255);
						GameObject pgame_puf = (GameObject)Instantiate (lunascena.gameobj[48], hit.transform.position, Quaternion.identity);
						Destroy (pgame_puf, 1.5f);
						Destroy (t_obj.gameObject);
						lunascena.inter_energy += 25.0f;
						lunascena.play_sound (2);								
						lunascena.gameobj [38].GetComponent<Animator> ().Play (Animator.StringToHash ("energyup"));
							pgame_puf = (GameObject)Instantiate (lunascena.gameobj [18], hit.transform.position, Quaternion.identity);
					pgame_puf.transform.FindChild("mineratext").GetComponent<TextMeshPro> ().text = Global.mineral9[Global.Select_Language];
					Destroy (pgame_puf, 1.5f);		
					}
					else if (t_obj.name=="teleport"){
						lunascena.Teleport_hero(0);
					}
				}
				else if (t_obj.name=="enemey"){
					// Cleared each pass and set again only while a laser enemy is in range.
					t_obj.GetComponent<enemey>().stop = false;
					// Distance is measured from gameobj[13], not from main_hero.
					float dist_pl = Vector3.Distance(lunascena.gameobj[13].transform.position, t_obj.position);				
					// This uses damage_monster[0] whatever the enemy's type.
					if(dist_pl<4 && Global.upgrade_add_game[3]>0){
						//луч хила
						t_obj.GetComponent<enemey>().min_healt(lunascena.damage_monster[0] * Time.deltaTime * 2);
					}
					// Inside 5 units the enemy is set to speed 0.2 and tinted. Otherwise the tint
					// is reset only when speed is below 0.5, meaning the enemy was slowed.
					if(dist_pl<5 && Global.upgrade_add_game[4]>0){
						//луч айс
						t_obj.GetComponent<enemey>().speed = 0.2f;
						t_obj.FindChild("main").GetComponent<SpriteRenderer>().color = vSetColor(0.5f, 0.8f, 1f, 0.8f);
					}else{
						if(t_obj.GetComponent<enemey>().speed<0.5f){
							t_obj.FindChild("main").GetComponent<SpriteRenderer>().color = vSetColor(1f, 1f, 1f, 1f);
						}
						t_obj.GetComponent<enemey>().speed = 1.0f;
					}
					// Enemies at 4.2 and 3.1 leave the one at 3.1 as target, since min_distance
					// only decreases.
					if (dist_pl<5 && min_distance>dist_pl) {
						min_distance = dist_pl;
						lunascena.enemey_target = t_obj;
					}
					// Ranges by id: 0 under 3 and 4 under 5 drain energy while inter_energy
					// exceeds 5; 1 under 2.5 and 2 under 3.5 fire a laser; 3 under 4 launches a
					// rocket.
					if (t_obj.GetComponent<enemey>().id_enemey == 0) {
						if (dist_pl<3) {
							n_monstr_attack = 1;
							if (lunascena.inter_energy > 5) {
								lunascena.energey_min_damage (lunascena.damage_monster [0] * Time.deltaTime * 2,false);									
							}
						}	
					} else 	if (t_obj.GetComponent<enemey>().id_enemey == 4) {
						if (dist_pl<5) {
							n_monstr_attack = 4;
							if (lunascena.inter_energy > 5) {
								lunascena.energey_min_damage (lunascena.damage_monster [4] * Time.deltaTime * 2,false);									
							}
						}	
					} else if(t_obj.GetComponent<enemey>().id_enemey == 1 || t_obj.GetComponent<enemey>().id_enemey == 2){					
						if ((dist_pl<2.5f && t_obj.GetComponent<enemey>().id_enemey == 1)||(dist_pl<3.5f && t_obj.GetComponent<enemey>().id_enemey == 2)) {
							n_monstr_attack = 2;						
							Transform laser = t_obj.FindChild("main").FindChild("laser");
							// liser grows 120 units/s until it passes max_delta, so 100 gives
							// about 0.83 s of beam instead of about 0.42 s at 50.
							if(t_obj.GetComponent<enemey>().id_enemey == 2)laser.GetComponent<liser>().max_delta = 100f;
							t_obj.GetComponent<enemey>().stop = true;
							lunascena.create_laser_attack (laser, main_hero.transform,lunascena.damage_monster[t_obj.GetComponent<enemey>().id_enemey]);
						}
					} else if(t_obj.GetComponent<enemey>().id_enemey == 3){					
						if (dist_pl<4f && t_obj.GetComponent<enemey>().creat_rocket==0) {
							GameObject rocket =lunascena.creat_roketa (t_obj, main_hero, false);
							rocket.GetComponent<roket>().damage = lunascena.damage_monster[t_obj.GetComponent<enemey>().id_enemey];
							// A nonzero creat_rocket blocks another launch from this enemy.
							t_obj.GetComponent<enemey>().creat_rocket = 2.5f;
						}
					}
				}
			} else {
				if (t_obj.gameObject.activeSelf) {
					t_obj.gameObject.SetActive (false);	
				}
			}						
		}

	// This box is narrower in x (5) than the item box (5.5). Inside it, gameobj[99] overrides any
	// enemy target.
	if((Mathf.Abs(main_hero.transform.position.x-lunascena.gameobj[99].transform.position.x)<5)&&(Mathf.Abs(main_hero.transform.position.y-lunascena.gameobj[99].transform.position.y)<10)){
		//бот
	
	
		for(int i=0; i<lunascena.enemeytarget.Length; i++){
			lunascena.enemeytarget[i].SetActive(false);	
		}	
		lunascena.enemey_target = lunascena.gameobj[99].transform;
		lunascena.enemey_target.FindChild("target").gameObject.SetActive(true);
		lunascena.gameobj[61].GetComponent<TextMeshPro> ().text = string.Format( "{0}%",lunascena.gameobj[99].GetComponent<aienemey>().life);
		// Bot icons start at index 5 and are offset by type_bot.
		lunascena.enemeytarget[5+lunascena.gameobj[99].GetComponent<aienemey>().type_bot].SetActive(true);
		lunascena.gameobj[60].SetActive(true);
	}else{
		//простой монстр
		if(lunascena.enemey_target){
			// The icon and text refresh only when the panel is hidden or the health has changed.
			if(!lunascena.gameobj[60].activeSelf || pre_healt!=lunascena.enemey_target.GetComponent<enemey>().healt){
		int n_type_enemey = lunascena.enemey_target.GetComponent<enemey>().id_enemey;
		for(int i=0; i<lunascena.enemeytarget.Length; i++){
			if(i!=n_type_enemey){
				lunascena.enemeytarget[i].SetActive(false);	
			}
		}	
		lunascena.enemey_target.FindChild("target").gameObject.SetActive(true);
			lunascena.enemeytarget[n_type_enemey].SetActive(true);
		lunascena.gameobj[60].SetActive(true);
		pre_healt = lunascena.enemey_target.GetComponent<enemey>().healt;
		lunascena.gameobj[61].GetComponent<TextMeshPro> ().text = string.Format( "{0}%",pre_healt);
			}
		}
	}
	// On a lost or changed target, all icons, the old marker and the panel are hidden. pre_healt
	// returns to -1.
	if(pre_target && pre_target!=lunascena.enemey_target){
		for(int i=0; i<lunascena.enemeytarget.Length; i++){
			lunascena.enemeytarget[i].SetActive(false);	
		}	
		pre_target.FindChild("target").gameObject.SetActive(false);
		lunascena.gameobj[60].SetActive(false);
		pre_healt = -1;
	}
	// When a target appears with none before, the panel shown above is hidden again and shows from
	// the next pass.
	if(!pre_target){
		lunascena.gameobj[60].SetActive(false);
	}
	// Rocket enemies (id 3) never set an attack kind, so they do not light these indicators.
	if (n_monstr_attack == 1 || n_monstr_attack == 4 || n_monstr_attack == 2) {
		if (!lunascena.gameobj [50].activeSelf && n_monstr_attack == 1) {
			lunascena.gameobj [50].SetActive (true);
		}
			if (!lunascena.gameobj [51].activeSelf && n_monstr_attack == 4) {
				lunascena.gameobj [51].SetActive (true);
				lunascena.gameobj[52].GetComponent<SpriteRenderer>().color = vSetColor(0f, 0.9f, 1f, 1f);
			// The slow halves real_herospeed once, while gameobj[51] is off. The speed before the slow
			// is saved in push_speed so it can be restored when attacks stop.
			push_speed = lunascena.real_herospeed;
			lunascena.real_herospeed = lunascena.real_herospeed *0.5f;
		}
		lunascena.gameobj [38].GetComponent<Animator> ().Play (Animator.StringToHash ("energyup"));
	} else {
		// Speed is restored only when gameobj[51] was on, which pairs each restore with one
		// halving.
		if (lunascena.gameobj [50].activeSelf)
			lunascena.gameobj [50].SetActive (false);
		if (lunascena.gameobj [51].activeSelf) {
				lunascena.gameobj [51].SetActive (false);
				lunascena.gameobj[52].GetComponent<SpriteRenderer>().color = vSetColor(1f, 1f, 1f, 1f);
			lunascena.real_herospeed = push_speed;
		}
	}
	lunascena.unlock_control ();
	}
	/// <summary>
	/// The shared cTemp field is filled, and a copy is returned because Color is a struct.
	/// </summary>
	Color vSetColor(float r, float g, float b, float a)
	{
		cTemp.r = r;
		cTemp.g = g;
		cTemp.b = b;
		cTemp.a = a;
		return cTemp;
	}
	/// <summary>
	/// The components are set raw, with no normalization.
	/// </summary>
	Quaternion vSetGetQuaternion(float x, float y, float z, float w)
	{
		qTemp.x = x;
		qTemp.y = y;
		qTemp.z = z;
		qTemp.w = w;
		return qTemp;
	}
	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
}
