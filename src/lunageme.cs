/*
 * Runs one mining level. It builds the terrain as a grid of tiles in chunks of rows, scatters
 * voids, minerals, crystals, portals and monsters over new rows, and turns chunks on or off around
 * the hero. It also reads on-screen controls to move and dig, and keeps energy, storage, score and
 * coins in step with the HUD. Start calls init_stage, which runs Init_Level to reset state and
 * measure a tile, then init_terran to build the starting rows, which calls init_platform_level to
 * decorate them. Each frame Update moves the hero, regenerates energy, grows the terrain when the
 * hero nears its end, and redraws only the HUD values that changed. Upgrade levels, coins and
 * mineral counts live in the static Global arrays, and most scene objects are reached by fixed
 * indices into gameobj.
 */
using System.Linq;
using UnityEngine;
using TMPro;

public class lunageme : MonoBehaviour {

	/// <summary>
	/// Three rotating sets used by hit_terran: indices 0–2 are dig effects, 3–5 coin pop-ups and
	/// 6–8 their texts, chosen by optimizerotate % 3.
	/// </summary>
	public GameObject [] optimize;
	/// <summary>
	/// Monster prefabs, indexed by the id that init_platform_level picks from depth; the same id is
	/// written into the spawned enemey component.
	/// </summary>
	public GameObject [] enemeyobj;
	public GameObject [] enemeytarget;
	public GameObject []gameitem;
	public GameObject[]gameobj;
	public GameObject[]controlobj;
	public LayerMask controlmask;
	public LayerMask terranmask;
	public AudioClip[] sound;
	
	public int[] depthlevel;
	public int[] damage_monster;
	/// <summary>
	/// Tint for each terrain chunk index, used by init_terran; index 13 marks rows next to the
	/// bottom marker, and GetIdTerran maps a tile's colour back to its index by exact match.
	/// </summary>
	public Color[] colorterran;	
	/// <summary>
	/// Mineral sprites; a tile's sprite index is also the key into costmineral and into the id
	/// mapping in get_add_resurs.
	/// </summary>
	public Sprite[] mineral;
	public int[] costmineral;
	public Color[] colortextmineral;
	
	//start game
	private Vector3 v3Temp; // Algo AvoidGarbal
	private Quaternion qTemp;
	private Color cTemp;
	private Vector2 v2Temp;
	/// <summary>
	/// Grows by one on every dig and picks which of the three effect sets in optimize to reuse.
	/// </summary>
	int optimizerotate=0;
	/// <summary>
	/// Camera lock state in move_hero: 0 follows freely, 1 is pinned at the right edge object, 2 at
	/// the left edge object.
	/// </summary>
	int dircamera=0;
	float sizex_platform=0f;
	public float sizey_platform=0f;
	float timeTest;
	float showarrow;
	string returnaddresurs;
	/// <summary>
	/// Parent objects for terrain chunks, one per terran_num_y_zona rows and indexed by row /
	/// terran_num_y_zona, so at most 256 chunks fit.
	/// </summary>
	public GameObject[] optimizeterran = new GameObject[256];
	/// <summary>
	/// Index of the newest chunk. Init_Level sets it to -1 so that the first tile built opens chunk
	/// 0.
	/// </summary>
	public int id_pre_optimization;
	/// <summary>
	/// First row not yet generated. init_terran continues from it and updates it only after
	/// decoration.
	/// </summary>
	int terran_endy=0;
	Vector3 camera_push_possition;
	//interface
	public float inter_energy;
	public float inter_status;
	public int inter_score;
	public float inter_storage;
	public float inter_posmetrov;
	public Transform enemey_target;
	/// <summary>
	/// The pinter_ fields hold the last values drawn to the HUD. Setting them to -1 forces
	/// set_inter_parametr to redraw everything.
	/// </summary>
	int pinter_monet;
	float pinter_energy;
	float pinter_status;
	float pinter_posmetrov;	
	int pinter_score;
	float pinter_storage;
	int pinter_level_energy;
	int pinter_level_storagy;
	bool low_energy;
	//litle mineral
	float pinter_rzcpu;
	float pinter_rzplu;
	/// <summary>
	/// resurs_max counts mineral tiles placed and resurs_up counts those collected; together they
	/// drive the star bar in set_inter_parametr.
	/// </summary>
	int resurs_max=0;
	int resurs_up=0;
	public int num_star_level=0;	
	//pre set
	[Header("Way to game")]	
	public  int terran_num_start_game=380;
	public int terran_num_y_zona=50;
	public int rand_terran_void=30;
	public int rand_terran_mineral=10;	
	public float hero_speed=1; // base speed
	public float timeTestMineral=3; // synhro new mineral	
	public int depth=500;
	public int rand_chanceportal = 1 ;
	public int rand_chancegeley =1 ;
	public int rand_chancenemey =1 ;	
	/// <summary>
	/// Level depth in display units, 5 per tile row from the hero's start to the bottom marker, set
	/// in Init_Level.
	/// </summary>
	float MaxMetrov;
	[Header("Difficulty")]	
	public float damage_defficulty=1f; // how much add damage for enemy
	[Header("NLO attack")]	
	public int num_nlo_head=5;
	
	string NameVoid="Void";	// terran void
	string NameGrunt = "Grunt";	// terran free
	public string NameGruntMineral = "GruntMineral"; // terran + mineral
	//strag
	float max_storagy=100f;
	//hero
	float VelocityDropHero;
	// Menu weapon
	int num_roket=0;
	int num_creat_nlo=0; 	//How NLO already on map
	int max_nlo_creat=0; 	//How NLO add on map for attack
	bool nlo_init_num = false;
	
	public float real_herospeed=1f;
	/// <summary>
	/// Last nlo head count applied by set_nlo_head; -1 forces the icons to refresh on the next
	/// call.
	/// </summary>
	int pre_set_nlo_head=-1;
	
	/// <summary>
	/// These three toggles show or hide an extra HUD object according to whether its
	/// Global.upgrade_add_game slot is above zero.
	/// </summary>
	void init_hit_aura1() {
		if(Global.upgrade_add_game[3]>0) {			
			gameobj[86].SetActive(true);
		} else {			
			gameobj[86].SetActive(false);
		}		
	}
	void init_hit_aura2() {
		if(Global.upgrade_add_game[4]>0) {			
			gameobj[87].SetActive(true);
		} else {			
			gameobj[87].SetActive(false);
		}		
	}
	
	void init_portal_button() {
		if(Global.upgrade_add_game[2]>0) {			
			gameobj[85].SetActive(true);
		} else {			
			gameobj[85].SetActive(false);
		}
	}
	
	/// <summary>
	/// Reapplies upgrade effects each time the component is enabled, so upgrades bought while it
	/// was disabled show up when play resumes.
	/// </summary>
	void OnEnable() {		
		if(Global.upgrade_game[6]>0) {
			gameobj[71].SetActive(true);
		} else {
			gameobj[71].SetActive(false);
		}
		// Two upgrades add 0.1 speed per level, capped at +1 together; for example levels 4 and 3
		// give 0.7, so hero_speed 1 becomes 1.7.
		float addspeed = Global.upgrade_game[5]*0.1f + Global.upgrade_add_game[0]*0.1f;
		if(addspeed>1f) addspeed = 1f;
		real_herospeed = hero_speed + addspeed;
		
		pre_set_nlo_head=-1;
		
		// Add
		max_storagy=100f;
		// An upgrade raises the storage cap from 100 to 150; control_storagy, set_inter_parametr
		// and hit_terran all read this cap.
		if(Global.upgrade_add_game[5]>0)
			max_storagy=150f;
		init_portal_button();
		init_hit_aura1();
		init_hit_aura2();
	}
		

	/// <summary>
	/// Runs its body only when num_nlo_head has changed. It shows the first num_nlo_head of five
	/// icons (gameobj[72] to [76]), and at zero heads it sets maincontrol's type_game to 2.
	/// </summary>
	void set_nlo_head() {
		if(pre_set_nlo_head==num_nlo_head) return;
		pre_set_nlo_head=num_nlo_head;
		for(int i =0;i<5;i++) {
			if(i<num_nlo_head) {
				gameobj[72+i].SetActive(true);
			} else {
				gameobj[72+i].SetActive(false);
			}
		}
		if(num_nlo_head<1) {
			gameobj[70].GetComponent<maincontrol>().type_game = 2;
		}
	}

	/// <summary>
	/// The energy cost shrinks 10% per energy upgrade level with a floor of 0.01; for example a
	/// cost of 2 at level 3 becomes 1.4, and energy never goes below 0.
	/// </summary>
	void min_energy(float min) {
		float mine = min*(1f-Global.upgrade_game[0]*0.1f);
		if(mine<0.01f) mine=0.01f;
		inter_energy=inter_energy-mine;
		if(inter_energy<0) inter_energy=0;
	}
	
	/// <summary>
	/// The gain shrinks 5% per storage upgrade level but is never below 1; for example 10 at level
	/// 4 adds 8. Above 90% of the cap it plays the full warning and sound, and the total is clamped
	/// to the cap.
	/// </summary>
	public void control_storagy(float add) {
		add = add*(1f-Global.upgrade_game[1]*0.05f);
		if(add<1f) add=1f;
		if(inter_storage==0) {
			gameobj[40].GetComponent<Animator>().Play(Animator.StringToHash("lowenergy"));
		}
		inter_storage=inter_storage+add;
		if(inter_storage>max_storagy*0.9f) {
			gameobj[40].GetComponent<Animator>().Play(Animator.StringToHash("lowstart"));
			play_sound(7);
		}
		else {
			gameobj[40].GetComponent<Animator>().Play(Animator.StringToHash("energyup"));
		}
		if(inter_storage>max_storagy) inter_storage=max_storagy;	
	}
	
	/// <summary>
	/// Draws the coin race between the AI and the player as one bar for whoever leads, and ends the
	/// game through maincontrol once the gap reaches Global.num_raznicamonet.
	/// </summary>
	void set_line_raznica() {
		
		int r = Mathf.Abs(Global.num_monet_ai - Global.num_monet_level);
		float procent = 0;
		if(Global.num_monet_ai > Global.num_monet_level) {
			// Nothing is drawn while the leader has no coins, or while neither count has moved
			// since the last draw.
			if(Global.num_monet_ai<1 || (pinter_rzcpu==Global.num_monet_ai && pinter_rzplu==Global.num_monet_level)) { return; }
			// A gap at or above the threshold clamps the AI count to the threshold and sets
			// type_game to 7; the player branch below does the same with type_game 2.
			if(r>= Global.num_raznicamonet) { Global.num_monet_ai=Global.num_raznicamonet; gameobj[70].GetComponent<maincontrol>().type_game=7; }	
			pinter_rzcpu= Global.num_monet_ai;
			// The bar width is 0.46 at the threshold gap. For example, a threshold of 1000 with
			// the AI at 600 and the player at 200 gives 0.46 / 1000 * 400 = 0.184.
			procent = 0.46f / Global.num_raznicamonet  * (Global.num_monet_ai - Global.num_monet_level);
			gameobj[101].SetActive(false);
			gameobj[100].SetActive(true);
			gameobj[100].transform.localScale=vSetGetVector3(procent,0.5f,1);
		} else {
			if(Global.num_monet_level<1||(pinter_rzcpu==Global.num_monet_ai && pinter_rzplu==Global.num_monet_level)) { return; }
			if(r>= Global.num_raznicamonet) { Global.num_monet_level=Global.num_raznicamonet; gameobj[70].GetComponent<maincontrol>().type_game=2; }			
			pinter_rzplu= Global.num_monet_level;
			procent = 0.46f / Global.num_raznicamonet  * (Global.num_monet_level - Global.num_monet_ai);
			gameobj[100].SetActive(false);
			gameobj[101].SetActive(true);
			gameobj[101].transform.localScale=vSetGetVector3(procent,0.5f,1);
		}
	}
	
	/// <summary>
	/// Called every frame, so each block compares its value with the cached pinter_ copy and
	/// touches text or scale only when the value changed.
	/// </summary>
	void set_inter_parametr() {
		set_line_raznica();
		if(Global.upgrade_game[7]>0) {
			// Upgrade level 1 shows gameobj[77] and level 2 also shows gameobj[78]; neither is
			// hidden again here.
			if(!gameobj[77].activeSelf) {
				gameobj[77].SetActive(true);
			}
			if(Global.upgrade_game[7]>1) {
				if(!gameobj[78].activeSelf) {
					gameobj[78].SetActive(true);
				}
			}
		}
		// Energy is clamped to 0–100 and drawn as a bar of up to 0.95 scale. Below 3 the
		// low-energy animation starts once, and energyup plays when energy recovers.
		if(pinter_energy!=inter_energy) {
			if(inter_energy>100) inter_energy=100;
			if(inter_energy<0) inter_energy=0;
			pinter_energy=inter_energy;
			gameobj[29].GetComponent<TextMeshPro>().text=string.Format("{0}%",(int)inter_energy);
			gameobj[34].transform.localScale=vSetGetVector3(inter_energy*0.0095f,0.5f,1);
			if(inter_energy<3) {
				gameobj[38].GetComponent<Animator>().Play(Animator.StringToHash("lowstart"));
				low_energy=true;
			} else if(low_energy) {
				gameobj[38].GetComponent<Animator>().Play(Animator.StringToHash("energyup"));
				low_energy=false;
			}
			
		}
		if(pinter_monet != Global.num_monet) {
			pinter_monet=Global.num_monet;
			gameobj[30].GetComponent<TextMeshPro>().text=string.Format("{0}/{1}$",inter_score,Global.num_monet);
		}
		// Stars depend on collected minerals against 70% of those placed. For example, 20 placed
		// gives fill_max 14 and star_step 4.2, so 9 collected gives 2 stars and a bar of 0.95 / 14
		// * 9 ≈ 0.61. Stars are recomputed only when the score changes.
		if(pinter_score!=inter_score) {
			pinter_score=inter_score;
			gameobj[30].GetComponent<TextMeshPro>().text=string.Format("{0}/{1}$",inter_score,Global.num_monet);
			float ost=0;
			if(resurs_up>resurs_max) resurs_up=resurs_max;
			if(resurs_max>0) {
				float fill_max=resurs_max*0.7f;
				ost = 0.95f/fill_max*resurs_up;
				if(ost>0.95f) ost=0.95f;
				float star_step = fill_max*0.3f;
				if(resurs_up>star_step) num_star_level=1;
				if(resurs_up>star_step*2) num_star_level=2;
				if(resurs_up>star_step*3) num_star_level=3;								
			}
			gameobj[35].transform.localScale=vSetGetVector3(ost,0.5f,1);			
		}
		if(pinter_storage != inter_storage) {
			if(inter_storage > max_storagy) inter_storage = max_storagy;
			if(inter_storage<0) inter_storage=0;
			pinter_storage=inter_storage;
			gameobj[31].GetComponent<TextMeshPro>().text=string.Format("{0}%",(int)inter_storage);
			// The storage bar reaches 0.94 scale at the cap, whether the cap is 100 or 150.
			float ost = 0.94f/max_storagy*inter_storage;
			gameobj[36].transform.localScale=vSetGetVector3(ost,0.5f,1);			
		}
		if(pinter_level_energy != Global.upgrade_game[0]) {
			pinter_level_energy=Global.upgrade_game[0];
			gameobj[32].GetComponent<TextMeshPro>().text=Global.upgrade_game[0].ToString();
		}
		if(pinter_level_storagy != Global.upgrade_game[1]) {
			pinter_level_storagy=Global.upgrade_game[1];
			gameobj[33].GetComponent<TextMeshPro>().text=Global.upgrade_game[1].ToString();
		}
		if(pinter_posmetrov != inter_posmetrov) {
			if(inter_posmetrov<0) inter_posmetrov=0;
			pinter_posmetrov=inter_posmetrov;
			// The displayed total is MaxMetrov minus 9. A total of zero or less leaves the
			// progress bar at 0 instead of dividing.
			float total_metrov = MaxMetrov-9;
			gameobj[45].GetComponent<TextMeshPro>().text=total_metrov.ToString();
			gameobj[44].GetComponent<TextMeshPro>().text=inter_posmetrov.ToString();
			
			float ost = 0f;
			if(total_metrov>0) {
				ost = 0.93f/total_metrov*pinter_posmetrov;
			}
			gameobj[46].transform.localScale=vSetGetVector3(ost,0.5f,1);
		}
	}
	/// <summary>
	/// Returns the index of the first colorterran entry equal to the tile's colour, or 0 when none
	/// match, which is the same result as the first colour.
	/// </summary>
	int GetIdTerran(Transform main) {
		for(int i =0;i<colorterran.Length;i++) {
			if(main.GetComponent<SpriteRenderer>().color==colorterran[i]) return i;
		}
		return 0;
	}

	/// <summary>
	/// Turns a plain tile into a mineral tile. It shows its mineral child, picks a sprite from the
	/// tile's colour index plus a random 0 or 1, and counts it in resurs_max.
	/// </summary>
	void set_mineral_terran(Transform main) {
		Transform m = main.FindChild("mineral");
		m.gameObject.SetActive(true);
		
		int n = Random.Range(0,2);
		
		int cl = GetIdTerran(main);
		resurs_max++;		
		// Colour indices up to 7 use mineral[cl + n], so index 2 gives sprite 2 or 3; higher
		// indices take one of the last two sprites.
		if(cl>7) {
			m.GetComponent<SpriteRenderer>().sprite= mineral[(mineral.Length-1)-n];
		} else {
			m.GetComponent<SpriteRenderer>().sprite= mineral[cl+n];
		}
		
		main.name=NameGruntMineral;
		// The mineral tile leaves its chunk for gameobj[94], whose children Init_Level destroys
		// when a level starts.
		main.parent=gameobj[94].transform;
	}
	
	/// <summary>
	/// Hides the on-screen control objects, which is why callers wrap their unmasked raycasts in
	/// this pair. unlock_control shows the joystick set or the button set depending on
	/// Global.jostick_onoff.
	/// </summary>
	public void lock_control() {
		gameobj[9].SetActive(false);
		gameobj[7].SetActive(false);
		gameobj[89].SetActive(false);
	}
	
	public void unlock_control() {
		gameobj[9].SetActive(true);
		if(Global.jostick_onoff)
			gameobj[89].SetActive(true);
		else 
			gameobj[7].SetActive(true);
	}
	
	/// <summary>
	/// Makes a tile empty: it takes the void colour from gameobj[6], drops the collider so the hero
	/// and raycasts pass through, renames it, and hides every child not tagged grunt.
	/// </summary>
	public void init_void_terran (Transform t) {
		t.transform.GetComponent<SpriteRenderer>().color= gameobj[6].GetComponent<SpriteRenderer>().color;	
		t.transform.GetComponent<BoxCollider2D>().enabled = false;						
		t.name=NameVoid;
		foreach(Transform tr in t) {
			if(tr.tag!="grunt")
				tr.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Decorates only the tiles of the newest chunk whose rows were just added and that lie above
	/// one row over the bottom marker, then marks tiles with open space above them.
	/// </summary>
	void init_platform_level() {
		//bottom
		float test_bottom = 2f - terran_endy*sizey_platform;
		//top
		float test_top = 2f - sizey_platform;
		
		// Tiles at or below one row above the bottom marker are left undecorated.
		float test_optimetion = gameobj[2].transform.position.y+sizey_platform;
		
		Transform lastter = null;	
		// Only the newest chunk is decorated; tiles are filtered to the new rows and to those
		// above the level bottom marker. They are listed first, as mineral tiles leave the chunk
		// during the first pass and still take the edge pass.
		Transform[] tiles = optimizeterran[id_pre_optimization].transform.Cast<Transform>().ToArray();
		foreach(Transform t in tiles) {
			if(t.tag=="grunt") {
				if(t.transform.position.y < test_bottom) {
					if(t.transform.position.y<test_top) {
						if(t.transform.position.y>test_optimetion) {
							t.transform.GetComponent<SpriteRenderer>().sprite= gameobj[3].GetComponent<SpriteRenderer>().sprite;						
							t.transform.GetComponent<BoxCollider2D>().enabled = true;							
							t.FindChild("mineral").gameObject.SetActive(false);
							t.name=NameGrunt;
							// void - monster - boost portal
							if(Random.Range(0,100)<rand_terran_void) {
								//void
								
								init_void_terran(t);
								
								// Add portal Up
								if(rand_chanceportal>Random.Range(0,1000))	{
									// Portals are spawned inactive under gameobj[47], at the
									// tile's x and y but at gameobj[47]'s z.
									GameObject _boost =(GameObject) Instantiate(gameitem[1],new Vector3(t.transform.position.x,t.transform.position.y,gameobj[47].transform.position.z),Quaternion.identity);
									_boost.name="teleport";
									_boost.transform.parent=gameobj[47].transform;
									_boost.SetActive(false);
								} 
								// Ufo chance: nothing is spawned, no monster either								
								else if((num_creat_nlo < max_nlo_creat) && t.name==NameVoid && Random.Range(0,100)<3 && (inter_posmetrov+200f)>MaxMetrov) {
								} else if(lastter!=null && lastter.name==NameVoid && rand_chancenemey >Random.Range(0,100)) {
									// Monster type follows depth: nothing down to 100, type 0 past
									// 100, 0–1 past 200, 1–2 past 400, 2–3 past 600 and 3–4 past
									// 1000, since the integer Random.Range excludes its upper
									// bound.
									int i_monster = -1;																	
									if(inter_posmetrov>100) i_monster = 0;
									if(inter_posmetrov>200) i_monster = Random.Range(0,2);								
									if(inter_posmetrov>400) i_monster = Random.Range(1,3);
									if(inter_posmetrov>600) i_monster = Random.Range(2,4);
									if(inter_posmetrov>1000) i_monster = Random.Range(3,5);
																											
									// The chosen id is used only when enemeyobj actually has that
									// many prefabs.
									if(i_monster>=0 && i_monster<enemeyobj.Length) {
										GameObject _monster =(GameObject) Instantiate(enemeyobj[i_monster],
											new Vector3(t.transform.position.x,t.transform.position.y-0.1f,gameobj[47].transform.position.z),Quaternion.identity);
										_monster.name="enemey";
										_monster.GetComponent<enemey>().id_enemey = i_monster;
										_monster.transform.parent=gameobj[47].transform;
										// The monster gets this object as lunagame, and spawns
										// inactive like the other items.
										_monster.GetComponent<enemey>().lunagame	=this.gameObject;
										_monster.SetActive(false);
									}
								}								
							} else {
								// add meral
								if(Random.Range(0,100)<rand_terran_mineral) {
									set_mineral_terran(t);
								}
							}
							// Remembers the previous decorated tile in child order, so a monster
							// can only appear on a void tile that follows another void tile.
							lastter=t;
						}
					}
				}
			}
		}
		
		// Optimze Render
		lock_control();
		// The second pass runs after every tile has its final type, because it needs to know which
		// tiles became void.
		foreach(Transform t in tiles) {
			if(t.tag=="grunt") {						
				if(t.transform.position.y < test_bottom && t.name!=NameVoid) {	
					if(t.transform.position.y < test_top) {
						if(t.transform.position.y > test_optimetion) {
							// A point raycast one row up: empty space, or only an item or monster
							// there, means the tile is exposed and shows its upgrunt top.
							RaycastHit2D ray =Physics2D.Raycast(new Vector2(t.transform.position.x,t.transform.position.y+(sizey_platform*1f)),Vector2.zero);
							if(!ray || (ray && ray.transform.name=="teleport") || (ray && ray.transform.name=="enemey") || (ray && ray.transform.name=="nlohead")) 
							t.FindChild("upgrunt").gameObject.SetActive(true);
						}
					}
				}
			}
		}
		
		unlock_control();
		
	}
	
	/// <summary>
	/// True when testy lies inside the span that starts at a chunk's top y and runs
	/// terran_num_y_zona rows down. For example, 50 rows of 0.5 units gives a 25-unit span below
	/// the chunk.
	/// </summary>
	bool test_zona_optimize(float sty,float testy) {
		if(sty > testy) {
			if(sty - terran_num_y_zona*sizey_platform <testy) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Extends the terrain and shows only the chunks near the hero, so inactive chunks are neither
	/// drawn nor hit by physics.
	/// </summary>
	void pre_init_terran() {
		float test_bottom = 2f - terran_endy*sizey_platform;
		// When the generated bottom is less than 10 rows below the hero, 38 more tiles are added
		// in this frame.
		if(test_bottom > gameobj[8].transform.localPosition.y -10*sizey_platform) {
			init_terran(38);
		}
		//8 - main hero
		for(int i =0;i<id_pre_optimization+1;i++) {
			// A chunk stays active if its span covers a point 10 units below the hero or 6 units
			// above; every other chunk is deactivated.
			bool first = false;
			if(test_zona_optimize(optimizeterran[i].transform.localPosition.y,gameobj[8].transform.localPosition.y-10f)) {
				if(!optimizeterran[i].activeSelf) {
					optimizeterran[i].SetActive(true);
				}
				first = true;
			} 
			if(test_zona_optimize(optimizeterran[i].transform.localPosition.y,gameobj[8].transform.localPosition.y+6f)) {
				if(!optimizeterran[i].activeSelf) {
					optimizeterran[i].SetActive(true);
				}
				first = true;
			} 
			if(!first) {
				if(optimizeterran[i].activeSelf) optimizeterran[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Lays out num_creat tiles row by row from row terran_endy. Each row starts at gameobj[4]'s x
	/// and wraps once x passes gameobj[1]. Every tile is parented to the chunk for its row.
	/// </summary>
	void init_terran(int num_creat) {
		
		int _testx=0;
		int _testy=terran_endy;
		float t2 = gameobj[2].transform.position.y+sizey_platform;
		while(true) {
			
			float t0 = gameobj[4].transform.position.x+_testx*sizex_platform;
			float t1 = gameobj[4].transform.position.y-_testy*sizey_platform;
			GameObject _ter =(GameObject) Instantiate(gameobj[3],new Vector3(t0,t1,
										  gameobj[5].transform.position.z),Quaternion.identity);
			_ter.transform.parent=gameobj[5].transform;
			_ter.name=NameGrunt;			
			
			// For example, with 50 rows per chunk, row 120 belongs to chunk 2.
			int op = _testy/terran_num_y_zona;
			
			if(op!=id_pre_optimization) {											
				id_pre_optimization=op;				
				// The chunk is created when the first tile of its row range appears, and its
				// position is that tile's position, which test_zona_optimize treats as the chunk's
				// top.
				optimizeterran[id_pre_optimization] = new GameObject(string.Format("{0}{1}","terran",op));
				optimizeterran[id_pre_optimization].transform.parent = gameobj[5].transform;
				optimizeterran[id_pre_optimization].transform.position=_ter.transform.position;
			}			
			_ter.transform.parent=optimizeterran[id_pre_optimization].transform;			
			
			if(op<colorterran.Length) {				
				_ter.transform.GetComponent<SpriteRenderer>().color = colorterran[op];
			}
			
			// Rows lying below one row above the bottom marker override the chunk colour with
			// colorterran[13].
			if(t1<t2) _ter.transform.GetComponent<SpriteRenderer>().color = colorterran[13];
			
			// is khristals
			if(rand_chancegeley>Random.Range(0,1000))	{
				// Crystals are a separate inactive item under gameobj[47]. _ter is reused for
				// them, but the tile itself is already placed.
				_ter =(GameObject) Instantiate(gameitem[0],new Vector3(t0,t1,
											gameobj[47].transform.position.z),Quaternion.identity);
				_ter.transform.parent=gameobj[47].transform;	
				_ter.name="gel3";
				_ter.SetActive(false);

			}
			_testx++;
			// The tile just placed is counted even after the wrap, so a row can end one tile past
			// gameobj[1].
			if(t0>gameobj[1].transform.position.x) {
				_testx=0;
				_testy++;
			}
			num_creat--;
			if(num_creat<1) break;
		}					
		// terran_endy is updated only after decoration, because init_platform_level still needs
		// the old value to find the new rows.
		init_platform_level();		
		terran_endy=_testy;		
	}
	
	/// <summary>
	/// Destroys every terrain tile and chunk under gameobj[5] and every item and monster under
	/// gameobj[47].
	/// </summary>
	public void clear_stage () {
		foreach(Transform t in gameobj[5].transform) Object.Destroy(t.gameObject);
		foreach(Transform t in gameobj[47].transform) Object.Destroy(t.gameObject);
	}
	
	/// <summary>
	/// Builds a level only when the selected level differs from the active one, so repeated calls
	/// for the same level do nothing.
	/// </summary>
	public void init_stage(int deptht,int chans_enemey) {
		if(Global.level_active == Global.select_level) return;
		Global.level_active = Global.select_level; 
		depth = deptht;
		rand_chancenemey = chans_enemey;
		Init_Level();
		init_terran(terran_num_start_game);
		
		// Each of gameobj[82] and gameobj[83] independently has a 50% chance to appear for this
		// level.
		if(Random.Range(0,100)<50) {
			gameobj[82].SetActive(true);
		} else {
			gameobj[82].SetActive(false);
		}			
		if(Random.Range(0,100)<50) {
			gameobj[83].SetActive(true);
		} else {
			gameobj[83].SetActive(false);
		}		
		Teleport_hero(1);
	}
	
	
	/// <summary>
	/// Resets the per-level state. The order matters: the hero is placed before the bottom marker,
	/// and the tile size is measured before it is used for the marker and MaxMetrov.
	/// </summary>
	void Init_Level() {		
		
		dircamera=0;
		timeTest=0;
		showarrow=0;
		terran_endy=0;
		id_pre_optimization=-1;
		num_nlo_head=5; // reload head ufo
		//inter
		inter_energy=100;
		inter_status=0;
		inter_score=0;
		inter_storage=0;
		inter_posmetrov=0;
		resurs_max=0;
		resurs_up=0;
		num_star_level=0;
		
		// -1 never equals a real value, so set_inter_parametr redraws every HUD field on its next
		// call.
		pinter_energy=-1;
		pinter_status=-1;
		pinter_score=-1;
		pinter_storage=-1;
		pinter_level_energy=-1;
		pinter_level_storagy=-1;
		pinter_posmetrov=-1;
		
		//Hero info
		VelocityDropHero=0;
		
		// admin util
		Global.num_monet_ai=0;
		Global.num_monet_level=0;
		gameobj[98].GetComponent<TextMeshPro>().text = Global.num_monet_level.ToString();		
		gameobj[13].transform.localPosition = Vector3.zero;
		// The hero starts 2 units to the right of gameobj[49], which move_hero also uses as the
		// base point for its 3-unit checks.
		gameobj[8].transform.position = new Vector3(gameobj[49].transform.position.x + 2f,gameobj[49].transform.position.y,gameobj[8].transform.position.z);
		// Tile size is the prefab collider size times the prefab scale, and every row and column
		// step in the class uses it.
		sizex_platform = gameobj[3].GetComponent<BoxCollider2D>().size.x*gameobj[3].transform.localScale.x;
		sizey_platform = gameobj[3].GetComponent<BoxCollider2D>().size.y*gameobj[3].transform.localScale.y;
		// The bottom marker sits depth rows below the hero plus a tenth of a row, so depth 500
		// puts it 499.9 rows down.
		gameobj[2].transform.position=new Vector3(gameobj[2].transform.position.x,gameobj[8].transform.position.y-depth*sizey_platform+(sizey_platform*0.1f),gameobj[2].transform.position.z);				
		low_energy=false;
		// With the marker 499.9 rows down, MaxMetrov is (int)(499.9 * 5) = 2499.
		MaxMetrov = (int) (Mathf.Abs(gameobj[2].transform.position.y - gameobj[8].transform.position.y)/sizey_platform*5);
		if(MaxMetrov<0) MaxMetrov=0;
		num_roket = -1;	
		set_inter_parametr();
		pre_set_nlo_head=-1;
		num_creat_nlo=0;
		// The cap on nlo spawns for this level is the head count just reset to 5.
		max_nlo_creat = num_nlo_head;
		nlo_init_num = false;
		init_portal_button();
		init_hit_aura1();
		init_hit_aura2();
		pinter_rzcpu=0f;
		pinter_rzplu=0f;
		gameobj[100].SetActive(false);
		gameobj[101].SetActive(false);
		//init parts for ai
		foreach(Transform t in gameobj[94].transform) Object.Destroy(t.gameObject);
		gameobj[99].GetComponent<aienemey>().init_star_ai();
	}
	// Use this for initialization
	void Start () {
		
		// Builds the level first, then fills the static HUD labels in the selected language.
		init_stage(depth,rand_chancenemey);
		gameobj[20].GetComponent<TextMeshPro>().text = Global.text_control[Global.Select_Language];
		gameobj[26].GetComponent<TextMeshPro>().text = Global.txt_energy[Global.Select_Language];		
		gameobj[27].GetComponent<TextMeshPro>().text = Global.txt_status[Global.Select_Language];		
		gameobj[28].GetComponent<TextMeshPro>().text = Global.txt_storge[Global.Select_Language];
		gameobj[37].GetComponent<TextMeshPro>().text = Global.text_lowenergy[Global.Select_Language];
		gameobj[39].GetComponent<TextMeshPro>().text = Global.text_full[Global.Select_Language];
		gameobj[41].GetComponent<TextMeshPro>().text = Global.text_glubina[Global.Select_Language];
	}
	
	// Update is called once per frame
	void Update () {
		// Movement runs first, so the later steps see this frame's position and energy.
		move_hero();		
		test_mineral();
		optimize_render();
		pre_init_terran();
		set_inter_parametr();
		set_nlo_head();
	}
	/// <summary>
	/// Two timers share the timeTestMineral period. One drives the down-arrow hint, the other the
	/// regeneration and sparkle scan.
	/// </summary>
	void test_mineral(){
		timeTest+=Time.deltaTime;
		showarrow+=Time.deltaTime;
		// showarrow is reset only when the hero is tapped in move_hero. Once past the period, this
		// block runs every frame, hiding the hint when gameobj[21] is almost transparent.
		if(showarrow>=timeTestMineral) {
			if(gameobj[21].GetComponent<SpriteRenderer>().color.a < 0.1f) {
				gameobj[19].SetActive(false);
			} else {
				if(gameobj[19].activeSelf) {
					gameobj[22].GetComponent<Animator>().Play(Animator.StringToHash("downarrow"));
					gameobj[23].GetComponent<Animator>().Play(Animator.StringToHash("downarrow"));
					gameobj[24].GetComponent<Animator>().Play(Animator.StringToHash("downarrow"));
					gameobj[25].GetComponent<Animator>().Play(Animator.StringToHash("downarrow"));
				}
			}
		}
		
		// Each period restores 1 + 0.5 * upgrade level energy, capped at 100, and repeats the
		// full-storage sound.
		if(timeTest>=timeTestMineral) {
			if(inter_storage>max_storagy*0.9f) {
				play_sound(7);
			}
			if(inter_energy<100)
				inter_energy=inter_energy+1f+0.5f*Global.upgrade_game[0];
			if(inter_energy >100) inter_energy=100;
			timeTest=0;
			float startx=gameobj[8].transform.position.x-(sizex_platform*3);
			float starty = gameobj[8].transform.position.y+(sizey_platform*5);
			float maxx=gameobj[8].transform.position.x+(sizex_platform*3);
			float maxy=gameobj[8].transform.position.y-(sizey_platform*5);
			lock_control();
			int num_dob=0;
			// Scans a box 3 columns to each side and 5 rows above and below the hero. Each mineral
			// tile it finds has a 1 in 3 chance to spawn a sparkle that lasts 2.5 s. The scan runs
			// only while fewer than 125 rows exist.
			if(terran_endy<125) {
				for(float dy = starty;dy>maxy; dy=dy-sizey_platform) {
						for(float dx=startx;dx<maxx;dx=dx+sizex_platform){
							RaycastHit2D ray =Physics2D.Raycast(new Vector2(dx,dy),Vector2.zero);
							if(ray && ray.transform.name==NameGruntMineral) {
								if(Random.Range(0,3)==0) {									
									GameObject gm = (GameObject)Instantiate(gameobj[11],new Vector3(ray.transform.position.x,ray.transform.position.y,0),Quaternion.identity);
									Object.Destroy(gm,2.5f);
									num_dob++;
								}
							}
						}
						// The count is checked only after each full row, so a row can add several
						// sparkles beyond the third.
						if(num_dob>2) break;
					}
			}
			unlock_control();
		}


	}
	
	/// <summary>
	/// Linear search for the sprite's index in mineral; a sprite that isn't found counts as index
	/// 0.
	/// </summary>
	public int get_id_resurs(Sprite sp) {
		for(int i =0;i<mineral.Length;i++) {
			if(mineral[i]==sp) {
				return i;				
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Maps a mineral sprite index to a mineral type and amount. The light variants 2, 3 and 6 give
	/// 2, and any unlisted id falls to type 0 with 1. It returns the type and can add to
	/// Global.mineral_game and build a "+amount name" text.
	/// </summary>
	int get_add_resurs(int id,bool add,bool returnstring) {
		int amount=1;
		int color=0;
		// Sapphire
		if (id==0 || id==2) { // id==0 dark
			color =0;
			if(id==2) amount=2; // light
		}
		// Diamond
		else if(id==1 || id==3) {
			color=1;
			if(id==3) amount=2;
		}
		// Ruby
		else if(id==4 || id==6) {
			color=2;
			if(id==6) amount=2;
		}
		// Gold
		else if(id==5) {
			color = 3;
		}
		// Stone
		else if(id==7) {
			color = 4;
		}
		// Iridium
		else if(id==8) {
			color = 5;
		}
		//Luminite
		else if(id==9) {
			color = 6;
		}
		// Carbon
		else if(id==10) {
			color = 7;
		}
		
		if(add) Global.mineral_game[color]+=amount;
		
		// return text
		if(returnstring) {
			// Type 0 and any unmatched type use the default case's name table.
			switch(color) {
				default: returnaddresurs = string.Format("+{1} {0}",Global.mineral1[Global.Select_Language],amount);break;
				case 1:  returnaddresurs = string.Format("+{1} {0}",Global.mineral2[Global.Select_Language],amount);break;
				case 2:  returnaddresurs = string.Format("+{1} {0}",Global.mineral3[Global.Select_Language],amount);break;
				case 3:  returnaddresurs = string.Format("+{1} {0}",Global.mineral4[Global.Select_Language],amount);break;
				case 4:  returnaddresurs = string.Format("+{1} {0}",Global.mineral5[Global.Select_Language],amount);break;
				case 5:  returnaddresurs = string.Format("+{1} {0}",Global.mineral6[Global.Select_Language],amount);break;
				case 6:  returnaddresurs = string.Format("+{1} {0}",Global.mineral7[Global.Select_Language],amount);break;
				case 7:  returnaddresurs = string.Format("+{1} {0}",Global.mineral8[Global.Select_Language],amount);break;
				case 8:  returnaddresurs = string.Format("+{1} {0}",Global.mineral9[Global.Select_Language],amount);break;
				}
		}
		return color;
	}
	
	
	
	/// <summary>
	/// Digs only on the frame the press starts and only with at least 0.5 energy. It digs the tile
	/// at the given offset from the hero, provided twice that offset does not reach below the
	/// bottom marker.
	/// </summary>
	void hit_terran(float apx,float apy) {
		if(Input.GetMouseButtonDown(0) && inter_energy>=0.5f) {
			if(gameobj[8].transform.position.y + apy*2f >= gameobj[2].transform.position.y) { // Bottom
				lock_control();
				RaycastHit2D ray =Physics2D.Raycast(new Vector2(gameobj[8].transform.position.x+apx,gameobj[8].transform.position.y+apy),Vector2.zero);
				if(ray && ray.transform.tag=="grunt") {
					// The effect set is chosen before optimizerotate grows, so the effect and the
					// coin pop of this dig share one set.
					int id = optimizerotate%3;
					if(ray.transform.name==NameGruntMineral && inter_storage<max_storagy) {
						play_sound(1);
						int testsp = get_id_resurs(ray.transform.FindChild("mineral").GetComponent<SpriteRenderer>().sprite);
						
						control_storagy(10);
						get_add_resurs(testsp,true,false);
						min_energy(2);
						// A mineral with sprite index 3 gives 5 + 3 * 10 = 35 score. With storage
						// full, a mineral tile is dug as plain ground for 2 score and 1 energy.
						inter_score+=5+testsp*10;						
						// add monet level						
						Global.num_monet_level=Global.num_monet_level+costmineral[testsp];
						Global.num_monet=Global.num_monet+costmineral[testsp];
						gameobj[98].GetComponent<TextMeshPro>().text = Global.num_monet_level.ToString();
						//add monet immer
						optimize[id+3].transform.position = ray.transform.position;
						optimize[id+3].SetActive(true);
						
						optimize[id+6].GetComponent<TextMeshPro>().text=string.Format("${0}",costmineral[testsp]);
						optimize[id+6].GetComponent<TextMeshPro>().color = Color.yellow;
						resurs_up++;
					} else {						
						play_sound(0);
						inter_score+=2;
						min_energy(1);
					}
					// Add void
					init_void_terran(ray.transform);
					optimize[id].transform.position = ray.transform.position;
					optimize[id].SetActive(true);
					optimizerotate++;
					
					// The tile below the dug one now has open space above it, so its upgrunt top
					// is shown.
					RaycastHit2D ray2 =Physics2D.Raycast(new Vector2(ray.transform.position.x,(ray.transform.position.y)-sizey_platform),Vector2.zero);
					if(ray2 && ray2.transform.tag=="grunt") {
						ray2.transform.FindChild("upgrunt").gameObject.SetActive(true);
					}
				}
				unlock_control();
			}		
		}
	}
	
	/// <summary>
	/// Shows gameobj[15] and [16] while the hero is above y -0.9 and gameobj[17] above -2.6. At
	/// exactly a threshold, the current state is kept.
	/// </summary>
	void optimize_render() {
		// top
		if(gameobj[8].transform.position.y>-0.9f) {
			if(!gameobj[15].activeSelf) {
				gameobj[15].SetActive(true);
				gameobj[16].SetActive(true);
			}
		} else if(gameobj[8].transform.position.y<-0.9f) {
			if(gameobj[15].activeSelf) {
				gameobj[15].SetActive(false);
				gameobj[16].SetActive(false);
			}
		}
		if(gameobj[8].transform.position.y>-2.6f) {
			if(!gameobj[17].activeSelf) {
				gameobj[17].SetActive(true);
			}			
		} else if(gameobj[8].transform.position.y<-2.6f) {
			if(gameobj[17].activeSelf) {
				gameobj[17].SetActive(false);
			}
		}		
	}
	
	/// <summary>
	/// Reports whether a tile blocks movement toward the offset. Sideways offsets count as blocked
	/// only while gameobj[12] is active, which the up control switches on. gameobj[7] is hidden
	/// during the ray so it cannot be the hit.
	/// </summary>
	bool test_tupic(float apx,float apy) {
		bool getp=false;
		gameobj[7].SetActive(false);						
		RaycastHit2D ray =Physics2D.Raycast(new Vector2(gameobj[8].transform.position.x+apx,gameobj[8].transform.position.y+apy),Vector2.zero);
		if(ray && ray.transform.tag=="grunt") {
					getp=true;
					// test other
					if(apx!=0) {
						if(gameobj[12].activeSelf) {
						} else {
							getp=false;
						}
					}
		}
		gameobj[7].SetActive(true);
		return getp;
	}
	/// <summary>
	/// Converts height to displayed depth, handles fall damage, reads taps and held controls, keeps
	/// the camera inside the level edges, and folds the physics body's drift into the hero.
	/// </summary>
	void move_hero() {
		
		//Info Hero
		float dist_bottom = Mathf.Abs(gameobj[2].transform.position.y-gameobj[8].transform.position.y);
		
		// Depth counts 5 per whole row above the marker. At the start, 499.9 rows truncate to 499,
		// giving 2499 - 2495 = 4.
		inter_posmetrov = MaxMetrov - ((int) (dist_bottom/sizey_platform)*5);
		//roket
		init_menu_weapon();
		
		// gameobj[79] appears near the base point only while upgrade 7 is below level 2;
		// gameobj[81] appears near it regardless.
		if(Global.upgrade_game[7]<2 && Vector2.Distance(gameobj[8].transform.position,gameobj[49].transform.position)<3) {
			gameobj[79].SetActive(true);
		} else {
			if(gameobj[79].activeSelf)
				gameobj[79].SetActive(false);
		}
		
		if(Vector2.Distance(gameobj[8].transform.position,gameobj[49].transform.position)<3) {
			gameobj[81].SetActive(true);
		} else {
			if(gameobj[81].activeSelf)
				gameobj[81].SetActive(false);
		}
		
		// The landing speed is kept while falling faster than 6 and charged on the frame vertical
		// speed reaches 0. For example, -8 costs 16 energy.
		if(gameobj[13].GetComponent<Rigidbody2D>().velocity.y==0 && VelocityDropHero<0) {
			// Drop health
			inter_energy-=Mathf.Abs(VelocityDropHero*2);
			VelocityDropHero=0;
			// Under 1 energy after a fall, the hero returns to base and loses the storage. The
			// 400-coin penalty in Teleport_hero applies only when energy is 0 or below.
			if(inter_energy<1f) {
				Teleport_hero(0);
				clear_storage();				
			}
			play_sound(3);
			gameobj[38].GetComponent<Animator>().Play(Animator.StringToHash("energyup"));
		}
		if(gameobj[13].GetComponent<Rigidbody2D>().velocity.y<-6) {
			VelocityDropHero = gameobj[13].GetComponent<Rigidbody2D>().velocity.y;
		}
		
		if(Input.GetMouseButtonDown(0)) {
			// The terrain root is switched off so the tap raycast can reach buttons and the hero
			// instead of tiles.
			gameobj[5].SetActive(false);
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
			control_hero(ray);
			if(ray) {
				if(ray.transform.name == "mainhero") {
					showarrow=0;
					gameobj[19].SetActive(true);
				}
			}
			gameobj[5].SetActive(true);
			
		}
		if(Input.GetMouseButton(0)) {	
			// Held controls use a ray limited to controlmask within 200 units, so tiles under a
			// button are ignored.
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero,200,controlmask);
			if(ray) {
				if(ray.transform.name == "left" || ray.transform.name == "left_jostik") {
					// Sideways moves dig at 0.4 of a tile ahead and then slide. A blocked move
					// does neither.
					if(!test_tupic(-sizex_platform*0.5f,0)) {
						hit_terran(-sizex_platform*0.4f,0);		
						gameobj[8].transform.Translate(vSetGetVector3(-real_herospeed*Time.deltaTime,0,0));
						if(Global.jostick_onoff && ray.transform.name == "left_jostik") 
							ray.transform.GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,1f);
					}
				}
				if(ray.transform.name == "right" || ray.transform.name == "right_jostik") {
					
					if(!test_tupic(sizex_platform*0.5f,0))	{					
						hit_terran(sizex_platform*0.4f,0);					
						gameobj[8].transform.Translate(vSetGetVector3(real_herospeed*Time.deltaTime,0,0));
						if(Global.jostick_onoff && ray.transform.name == "right_jostik") 
							ray.transform.GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,1f);
					}
				}
				if(ray.transform.name == "up" || ray.transform.name == "up_jostik") {
					// Climbing stops at local y 2.9. It makes the body kinematic, clears any
					// recorded fall, and costs 0.02 energy per frame before upgrades.
					if(gameobj[8].transform.localPosition.y<2.9f && !test_tupic(0f,sizey_platform*0.5f) && inter_energy>0.5f) {
						gameobj[8].transform.Translate(vSetGetVector3(0,real_herospeed*Time.deltaTime,0));						
						gameobj[12].SetActive(true);
						gameobj[13].GetComponent<Rigidbody2D>().isKinematic=true;
						VelocityDropHero=0;
						min_energy(0.02f);
						if(Global.jostick_onoff && ray.transform.name == "up_jostik") 
							ray.transform.GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,1f);
					}
				}
				if(ray.transform.name == "down" || ray.transform.name == "down_jostik") {
					hit_terran(0,-sizey_platform);
					if(Global.jostick_onoff && ray.transform.name == "down_jostik") 
						ray.transform.GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,1f);
				}
			
				// Once the view's aspect * 6.7 margin passes an edge object, the camera's position
				// is stored and its x is pinned. The lock lifts when the hero is back that far
				// inside the edge. The right edge is tested first.
				if(dircamera==0) {
					if(Camera.main.transform.position.x+Camera.main.aspect*6.7f>gameobj[1].transform.position.x) {			
						camera_push_possition = Camera.main.transform.position;
						dircamera=1;
					}
				}
				if(dircamera==0) {
					if(Camera.main.transform.position.x-Camera.main.aspect*6.7f<gameobj[0].transform.position.x) {						
						camera_push_possition = Camera.main.transform.position;
						dircamera=2;
					}
				}
				
				if(dircamera!=0) {
						Camera.main.transform.position = new Vector3(camera_push_possition.x,Camera.main.transform.position.y,Camera.main.transform.position.z);
				}
				if(dircamera==1) {					
					if(gameobj[8].transform.position.x+Camera.main.aspect*6.7f<gameobj[1].transform.position.x) {
						dircamera=0;
					} 
				}
				if(dircamera==2) {										
					if(gameobj[8].transform.position.x-Camera.main.aspect*6.7f>gameobj[0].transform.position.x) {
						dircamera=0;
					}
				}
			}
		} else {
			// Releasing the controls ends the climb, so gravity acts on the body again, and dims
			// the joystick sprites to 0.7 alpha.
			if(gameobj[12].activeSelf) {
				gameobj[13].GetComponent<Rigidbody2D>().isKinematic=false;
				gameobj[12].SetActive(false);
			}
			if(Global.jostick_onoff) {
				gameobj[90].GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,0.7f);
				gameobj[91].GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,0.7f);
				gameobj[92].GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,0.7f);
				gameobj[93].GetComponent<SpriteRenderer>().color = vSetColor(1f,1f,1f,0.7f);
			}
		}
		// Any offset the physics body gathered this frame moves the hero itself, and the body
		// returns to the hero's origin.
		gameobj[8].transform.localPosition +=gameobj[13].transform.localPosition;
		gameobj[13].transform.localPosition=Vector3.zero;
		
	}
	/// <summary>
	/// Shows a weapon button while its upgrade level is above 0 and hides it at 0, calling
	/// SetActive only when the state changes.
	/// </summary>
	void active_weapon(int item,int id_obj) {
		if(Global.upgrade_game[item]==0 && gameobj[id_obj].activeSelf) {
			gameobj[id_obj].SetActive(false);
		} else if(Global.upgrade_game[item]>0 && !gameobj[id_obj].activeSelf) {
			gameobj[id_obj].SetActive(true);
		}
	}
	
	/// <summary>
	/// The rocket spawns 2 units closer on z than the launcher and is destroyed after 3 seconds
	/// even if it hasn't hit.
	/// </summary>
	public GameObject creat_roketa(Transform t,GameObject target,bool enem) {
		GameObject _roket = (GameObject)Instantiate(gameobj[56],new Vector3(t.position.x,t.position.y,t.position.z-2),Quaternion.identity);
		_roket.GetComponent<roket>().benemey = enem;
		_roket.GetComponent<roket>().lg = this.gameObject;
		_roket.GetComponent<roket>().target = target;
		Object.Destroy(_roket,3f);
		return _roket;
	}
	/// <summary>
	/// Aims the laser at the target and hands it the damage and this object as lunagame.
	/// </summary>
	public void create_laser_attack(Transform las,Transform target,float damage) {
		las.gameObject.SetActive(true);
		las.GetComponent<liser>().lunagame = this.gameObject;
		las.GetComponent<liser>().damage = damage;
		las.rotation = Quaternion.LookRotation(target.position - las.position, Vector3.back);
		// Zeroes the x and y parts of the look rotation, keeping only a turn about the z axis for
		// the flat scene.
		las.rotation = vSetGetQuaternion(0,0,las.rotation.z,las.rotation.w);
	}
	
	/// <summary>
	/// Keeps the weapon buttons in step with upgrades. The rocket count text is rewritten only when
	/// the stock changes, and the button animators run only while a target exists.
	/// </summary>
	void init_menu_weapon() {
		active_weapon(2,57);
		active_weapon(3,58);
		active_weapon(4,59);
		if(gameobj[59].activeSelf) {
			if(num_roket!=Global.upgrade_game[4]) {
				gameobj[66].GetComponent<TextMeshPro>().text=Global.upgrade_game[4].ToString();
				num_roket=Global.upgrade_game[4];
			}
		}
		if(enemey_target) { // trag is set
			gameobj[63].GetComponent<Animator>().enabled=true;
			gameobj[64].GetComponent<Animator>().enabled=true;
			gameobj[65].GetComponent<Animator>().enabled=true;
		} else {
			gameobj[63].GetComponent<Animator>().enabled=false;
			gameobj[64].GetComponent<Animator>().enabled=false;
			gameobj[65].GetComponent<Animator>().enabled=false;
		}
	}
	/// <summary>
	/// Fires only if energy remains, the target is within 5 units and the laser child is idle. Each
	/// shot costs 1 energy, and an upgrade multiplies delta by 1.4.
	/// </summary>
	void laser_set(float damage,Color col,float scale,float delta) {
		if(Global.upgrade_add_game[1]>0) delta = delta *1.4f;
			if(inter_energy>0 && Vector2.Distance(enemey_target.position,gameobj[8].transform.position)<5f) { //Trag is defenid
				Transform plazm = gameobj[13].transform.FindChild("laser");
				if(plazm && !plazm.gameObject.activeSelf) {
					plazm.gameObject.SetActive(true);
					create_laser_attack(plazm,enemey_target,damage);
					plazm.transform.localScale=vSetGetVector3(scale,1,1);
					plazm.GetComponent<SpriteRenderer>().color = col;
					plazm.GetComponent<liser>().max_delta = delta;
					inter_energy--;
				}
			}
	}
	
	/// <summary>
	/// Handles a tap on a named button. The upgrade and map buttons switch maincontrol's type_game,
	/// and the weapon and portal buttons act here.
	/// </summary>
	void control_hero(RaycastHit2D ray) {
		
			if(ray) {
				// Upgrade
				if(ray.transform.name == "buttonupgradebase") {
					gameobj[70].GetComponent<maincontrol>().type_game = 3;
				}
				if(ray.transform.name == "buttonmap") {
					gameobj[70].GetComponent<maincontrol>().type_game = 5;
				}
				// Add Roket
				if(ray.transform.name == "InterRoket" && enemey_target) {
					if(Vector2.Distance(enemey_target.position,gameobj[8].transform.position)<5f) {
						// A rocket needs a target within 5 units, deals 100 damage and uses one
						// rocket from upgrade slot 4; the button hides when none are left.
						GameObject _roket = creat_roketa(gameobj[8].transform,enemey_target.gameObject,true);
						
						_roket.GetComponent<roket>().damage=100;
						gameobj[59].GetComponent<Animator>().Play(Animator.StringToHash("energyup"));
						Global.upgrade_game[4]--;
						if(Global.upgrade_game[4]<1) gameobj[59].SetActive(false);
					}
				} 
				else if(ray.transform.name == "InterPortal") {									
					// Places a teleport 0.2 units right of the hero, then uses up the portal
					// upgrade and hides its button.
					GameObject _boost =(GameObject) Instantiate(gameitem[1],new Vector3(gameobj[8].transform.position.x+0.2f,
					gameobj[8].transform.position.y,gameobj[47].transform.position.z),Quaternion.identity);
					_boost.name="teleport";
					_boost.transform.parent=gameobj[47].transform;
					_boost.SetActive(false);
					play_sound(2);
					Global.upgrade_add_game[2]=0;
					init_portal_button();
				}
				//add damage
				else if(ray.transform.name == "InterPlasma" && enemey_target) {
					// Plasma deals 10 per level plus 10 at a wider scale; the laser deals 5 per
					// level plus 5.
					laser_set(10+10*Global.upgrade_game[3],vSetColor(0.4f,1f,0.8f,1f),10f,70f);
				}
				else if(ray.transform.name == "InterLaser" && enemey_target) {					
					laser_set(5+5*Global.upgrade_game[2],vSetColor(1f,1f,0.1f,1f),5f,70f);										
				}				
			}
			
	}
	// Is Damage minus
	public void energey_min_damage(float min,bool bonus_show) {
		// Damage is scaled by difficulty, then by 0.9 with speed upgrade level 2 and by 0.7 with
		// armour slot 6. For example, 20 becomes 12.6 and is shown as -12.
		float damage = min*damage_defficulty;		
		if(Global.upgrade_add_game[0]==2) damage = damage *0.9f;
		if(Global.upgrade_add_game[6]>0) damage = damage * 0.7f;
		
		if(bonus_show) {
			GameObject _text =(GameObject) Instantiate(gameobj[18],gameobj[8].transform.position,Quaternion.identity);
			_text.transform.FindChild("mineratext").GetComponent<TextMeshPro>().text=string.Format("-{0}",(int)damage);
			Object.Destroy(_text,1.5f);
		}
		
		inter_energy-=damage;
	}
	/// <summary>
	/// Empties storage and resets every collected mineral count in Global.mineral_game.
	/// </summary>
	public void clear_storage() {
		inter_storage = 0;
		for(int i =0;i<Global.mineral_game.Length;i++) {
			Global.mineral_game[i]=0;
		}
		gameobj[40].GetComponent<Animator>().Play(Animator.StringToHash("lowenergy"));
	}
	
	/// <summary>
	/// Moves the hero to gameobj[84], lowered 1.19 on level 0, frees the camera, spawns a
	/// 2.5-second effect and restores energy to 100.
	/// </summary>
	public void Teleport_hero(int type) {
		// With no energy left, 400 level coins are taken, never dropping below 0.
		if(inter_energy <= 0) {
			Global.num_monet_level = Global.num_monet_level-400;
			if(Global.num_monet_level<0) {
				Global.num_monet_level = 0;
			}
			gameobj[98].GetComponent<TextMeshPro>().text = Global.num_monet_level.ToString();			
		}
		float add = 0;
		gameobj[8].transform.position = gameobj[84].transform.position;		
		if(Global.select_level==0) {
			add = -1.19f;
		}
		
		gameobj[8].transform.position = vSetGetVector3(gameobj[8].transform.position.x,gameobj[8].transform.position.y+add,gameobj[8].transform.position.z);
		
		dircamera=0;
		GameObject _teleport =(GameObject) Instantiate(gameitem[2],gameobj[8].transform.position,Quaternion.identity);
		gameobj[80].transform.localPosition = vSetGetVector3(0f,-1.599f,-500f);
		Object.Destroy(_teleport,2.5f);
		inter_energy=100;
		play_sound(4);
	}
	
	
	
    /// <summary>
    /// The helpers fill a shared field and return it. The field is a struct, so each caller
    /// receives its own copy.
    /// </summary>
    private Vector2 vSetGetVector2(float x,float y) {
        v2Temp.x=x;
        v2Temp.y=y;
        return v2Temp;
    }
    private Vector3 vSetGetVector3(float x,float y,float z) {
        v3Temp.x=x;
        v3Temp.y=y;
        v3Temp.z=z;
        return v3Temp;
    }
    private Quaternion vSetGetQuaternion(float x,float y,float z,float w) {
        qTemp.x=x;
        qTemp.y=y;
        qTemp.z=z;
        qTemp.w=w;
        return qTemp;
    }    
	private Color vSetColor(float r,float g,float b,float a) {
		cTemp.r = r;
		cTemp.g = g;
		cTemp.b = b;
		cTemp.a = a;
		return cTemp;
	}

	/// <summary>
	/// Plays the clip at gameobj[70]'s position only while sound is on in Global.sound_onoff.
	/// </summary>
	public void play_sound(int id) {
		if(!Global.sound_onoff) return;
		AudioSource.PlayClipAtPoint(sound[id],gameobj[70].transform.position);
	}
}
