/*
 * Runs a computer-controlled digger that repeatedly picks the nearest mineral tile under
 * gameobj[94], walks to it one axis at a time, and earns coins into Global.num_monet_ai. Start
 * calls init_ai and then init_star_ai, which loads difficulty stats from Global.select_level and
 * teleports to the spawn point. Each Update first tries an attack when gameobj[13] is within 4.5
 * units. Pathing runs only when Global.typeGame is 0. A full cargo or death sends the bot back
 * through Teleport_ai, which resets path and cargo state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class aienemey : MonoBehaviour {

	/// <summary>
	/// Counter that rotates placement through optimize[0..2] by modulo 3.
	/// </summary>
	private int idoptimize;

	public float speed=0.8f;
	public float life=100;
	public float maxsizesclad=10;
	/// <summary>
	/// step is the distance moved since the last dig probe; sclad counts minerals collected since
	/// the last teleport.
	/// </summary>
	private float step,sclad;
	public GameObject[] optimize;


	public Sprite[] spritehero;
	public Sprite[] faceai;
	public GameObject[] glazhero;

	public int type_bot;
	public int level_bot;

	public GameObject lg;

	public float armour=1;
	public GameObject teleportpos;


	public GameObject upeffect;

	public GameObject movemineral;

	/// <summary>
	/// Multiplies a mineral's cost before truncation to int, e.g. cost 100 at 0.7 gives 70 coins.
	/// </summary>
	private float bonus_mineral=0.5f;

	public int type_weapon;
	public float damage;
	/// <summary>
	/// Stays 0 unless init_ai sees weapon type 1 or 2; reload_timer must exceed it before a shot.
	/// </summary>
	private float reload=0;
	private float reload_timer;


	/// <summary>
	/// While true, CreatPath returns early, so the chosen target stays fixed until the bot reaches
	/// it.
	/// </summary>
	private bool creat_path;

	private lunageme lgame;
	private Vector2 v2Temp;
	private Vector3 v3Temp;


	#region "AI_DEAD"

	/// <summary>
	/// Spawns two timed effects, restores life, teleports home (which clears path and cargo),
	/// reports quest 256 and charges 400 coins.
	/// </summary>
	public void dead_enemey(){

		GameObject leffect=(GameObject)GameObject.Instantiate(lgame.gameobj[67], vSetGetVector3(transform.position.x,transform.position.y,-10), Quaternion.identity);
		GameObject.Destroy(leffect,2.5f);



		leffect=(GameObject)GameObject.Instantiate(lgame.gameobj[68], transform.position, Quaternion.identity);
		leffect.transform.parent=lgame.gameobj[47].transform;
		leffect.name="nlodead";
		GameObject.Destroy(leffect,20);


		life=100;

		Teleport_ai();

		quest.QuestAcept(256);

	Global.num_monet_ai-=400;


	// Clamps the balance, e.g. 250 - 400 = -150 becomes 0.
	if(Global.num_monet_ai<0)Global.num_monet_ai=0;

	}


	public void min_damage(float min){
		// Armour scales damage, e.g. 30 at armour 0.8 removes 24; death triggers once life falls
		// below 1.
		life-=min*armour;
		if(life<1){

			dead_enemey();
		}



	}
	#endregion


	void init_ai_bot(int r_tbot,float r_speed, float r_damage,int r_weapon,int r_sclad,float r_armour,int raznica,float bonus){

		type_bot=r_tbot;
		speed=r_speed;
		damage=r_damage;
		type_weapon=r_weapon;
		maxsizesclad=r_sclad;
		armour=r_armour;
		// Global.num_raznicamonet is shown with a "$" prefix in gameobj[102].
		Global.num_raznicamonet=raznica;
		bonus_mineral=bonus;
	}

	/// <summary>
	/// The closing Teleport_ai reruns init_ai, so reload is recomputed from the type_weapon chosen
	/// here rather than the one Start's earlier init_ai saw.
	/// </summary>
	public void init_star_ai(){

	lgame=lg.GetComponent<lunageme>();


	level_bot=Global.select_level;


	// Arguments are bot type, speed, damage, weapon, cargo capacity, armour, raznica, mineral
	// bonus; any level outside 1..12 uses the default row, whose weapon 0 disables attacks.
	switch(level_bot){
			default:
		
		

			init_ai_bot(0,	0.50f,10,	0,7,1,2000,0.7f);
			break;
		case 1:

			init_ai_bot(1,	0.55f,12,     	1,8,1,4000,0.8f);

			break;
		case 2:

			init_ai_bot(2,	0.6f,15,    	2,9,1,5000,0.9f);

			break;
		case 3:

			init_ai_bot(3,	0.65f,20,   	2,12,1,6000,0.9f);

			break;
	

		case 4:
		
			init_ai_bot(0,	0.7f,22,   	1,15,0.9f,7000,0.9f);


			break;
		case 5:

			init_ai_bot(1,	0.75f,25,   	1,17,0.9f,8000,1.0f);

			break;
		case 6:
			init_ai_bot(2,	0.8f,26,   	2,20,0.9f,9000,1.1f);


			break;
		case 7:

			init_ai_bot(3,	0.85f,30,   	2,25,0.9f,10000,1.2f);

			break;
	

		case 8:

			init_ai_bot(0,	0.85f,32,   	1,30,0.8f,11000,1.3f);

			break;
		case 9:
		
			init_ai_bot(1,	0.9f,33,   	1,35,0.8f,12000,1.4f);

			break;
		case 10:

			init_ai_bot(2,	0.95f,34,    	2,40,0.8f,13000,1.4f);

			break;
		case 11:
		
			init_ai_bot(3,	0.95f,40,   	2,45,0.7f,14000,1.5f);


			break;


		case 12:

			init_ai_bot(3,	1f,43,   	1,50,0.6f,15000,1.6f);


			break;
}


	GameObject mainobj=transform.FindChild("main").gameObject;
		// Only the entry whose index equals type_bot is activated and sets the body and face
		// sprites; an out-of-range type_bot leaves all inactive.
		for(int i=0;i<glazhero.Length;i++){
			if (i==type_bot){
				mainobj.GetComponent<SpriteRenderer>().sprite=spritehero[type_bot];
				glazhero[i].SetActive(true);

		lgame.gameobj[95].GetComponent<SpriteRenderer>().sprite=faceai[type_bot];


			}else{
				glazhero[i].SetActive(false);
			}
		}




Global.num_monet_ai=0;
	// Shown level is one higher than select_level, e.g. 0 displays "LV:1".
	lgame.gameobj[96].GetComponent<TextMeshPro>().text=string.Format("LV:{0}",level_bot+1);
	lgame.gameobj[97].GetComponent<TextMeshPro>().text=Global.num_monet_ai.ToString();
lgame.gameobj[102].GetComponent<TextMeshPro>().text=string.Format("${0}",Global.num_raznicamonet.ToString());

	Teleport_ai();
	




	}

	/// <summary>
	/// Other weapon types keep the previous reload value.
	/// </summary>
	public void init_ai(){
		lgame=lg.GetComponent<lunageme>();
		creat_path=false;
		step=0;
		sclad=0;

		reload_timer=0;

		if(type_weapon==1){
			reload=1f;

		}else if(type_weapon==2){
			reload=1.1f;

		}

	}

	/// <summary>
	/// Chooses the closest child named NameGruntMineral by 2D distance; with none found, creat_path
	/// stays false.
	/// </summary>
	void CreatPath() {
		if(creat_path)return;
		float distance=float.MaxValue;

		int tmineral=0;

		foreach(Transform child in lgame.gameobj[94].transform){
			if(child.name!=lgame.NameGruntMineral)continue;
			tmineral++;
			


float distcheck=Vector2.Distance(child.position, gameObject.transform.position);


// Strict comparison keeps the earlier child on ties.
if(distance>distcheck){
	movemineral=child.gameObject;
	creat_path=true;
	distance=distcheck;
}


		}

		// With fewer than two minerals left, maincontrol type_game becomes 7 if the bot's coins
		// exceed Global.num_monet_level, otherwise 2.
		if(tmineral<2){
			
			if(Global.num_monet_ai>Global.num_monet_level){

	  lgame.gameobj[70].GetComponent<maincontrol>().type_game=7;

			}else{
	  lgame.gameobj[70].GetComponent<maincontrol>().type_game=2;
}
			
		}

		

	}


	void Start () {
		init_ai();
		init_star_ai();
		

	}





	/// <summary>
	/// movex and movey are this frame's displacement; apx and apy offset the probe half a tile
	/// ahead in the travel direction.
	/// </summary>
	void move_ai(float movex, float movey, float apx, float apy){

		// Digging is checked only when step is 0, that is once per half tile of travel, not every
		// frame.
		if(step==0){
			lgame.lock_control();
			// Disabled so the zero-direction raycast, which acts as a point query, cannot return
			// the bot's own collider.
			gameObject.GetComponent<BoxCollider2D>().enabled=false;
			
			
			RaycastHit2D rt=Physics2D.Raycast(vSetGetVector2(gameObject.transform.position.x+apx,gameObject.transform.position.y+apy), Vector2.zero);
			if (rt && (rt.transform.tag=="grunt")) {
				

				if(rt.transform.name==lgame.NameGruntMineral){
					
				AudioSource.PlayClipAtPoint(lgame.sound[1], gameObject.transform.position);

				int idmineral=lgame.get_id_resurs(rt.transform.FindChild("mineral").GetComponent<SpriteRenderer>().sprite);
				

				
					
					
					Global.num_monet_ai+=(int)(lgame.costmineral[idmineral]*bonus_mineral);

					sclad+=1;

				lgame.gameobj[97].GetComponent<TextMeshPro>().text=Global.num_monet_ai.ToString();

				}

				// Every grunt tile hit is passed on here, mineral or not.
				lgame.init_void_terran(rt.transform);
				
        
        	// The three optimize objects are reused in turn, e.g. idoptimize 4 moves optimize[1]
        	// onto the dug tile.
        	optimize[idoptimize%3].transform.position=rt.transform.position;
		optimize[idoptimize%3].SetActive(true);

			idoptimize+=1;

				// Probes one platform height below the dug tile and activates that tile's upgrunt
				// child.
				RaycastHit2D rupgrunt=Physics2D.Raycast(vSetGetVector2(rt.transform.position.x,(rt.transform.position.y-lgame.sizey_platform)), Vector2.zero);
			if (rupgrunt&& (rupgrunt.transform.tag=="grunt")) {
				rupgrunt.transform.FindChild("upgrunt").gameObject.SetActive(true);
			}



			}
			gameObject.GetComponent<BoxCollider2D>().enabled=true;
			lgame.unlock_control();
		}


		gameObject.transform.Translate(movex,movey,0);
		

		 // Only one axis is nonzero per call, so this is the distance moved; with sizey_platform 1
		 // and 0.0133 per frame, a probe happens about every 38 frames.
		 step+=Mathf.Abs(movex+movey);
		if(step>=lgame.sizey_platform*0.5f){
			step=0;
		}

	}
	#region "AI_WEAPON"

	/// <summary>
	/// Returns true whenever in range, even while reloading, so Update skips movement; the timer
	/// only advances in range.
	/// </summary>
	private bool creat_attack(){
	float distance =Vector2.Distance(lgame.gameobj[13].transform.position,gameObject.transform.position);
	if(distance<4.5f){

		if(reload_timer>reload){
		if(type_weapon==1){
	Transform lpos=transform.FindChild("laser");
			 lpos.GetComponent<liser>().max_delta=150;
			 lgame.create_laser_attack(lpos,lgame.gameobj[8].transform, damage);
}else if(type_weapon==2){
		GameObject roketa=lgame.creat_roketa(transform,lgame.gameobj[8],false);
		roketa.GetComponent<roket>().damage=damage;

}


		reload_timer=0;
		}	
		reload_timer+=Time.deltaTime;
		return true;
	}	
		return false;
	}



	#endregion

	// Update is called once per frame
	void Update () {

		if(type_weapon>0)if(creat_attack()){
			return;
		}


		if (Global.typeGame!=0) {
			return;
		}
		CreatPath();
		if(creat_path){

			// X is aligned first, then Y; overshoots snap exactly onto the target so these
			// equality tests can succeed.
			if(gameObject.transform.position.x!=movemineral.transform.position.x){
				if(upeffect.activeSelf)upeffect.SetActive(false);
			
				if(gameObject.transform.position.x>movemineral.transform.position.x){
					move_ai(-speed*Time.deltaTime,0, -lgame.sizey_platform*0.5f,0);
				if(gameObject.transform.position.x<movemineral.transform.position.x){
					gameObject.transform.position=vSetGetVector2(movemineral.transform.position.x , gameObject.transform.position.y);
				}
				}else{
					move_ai(speed*Time.deltaTime,0,lgame.sizey_platform*0.5f,0);
								if(gameObject.transform.position.x>movemineral.transform.position.x){
					gameObject.transform.position=vSetGetVector2(movemineral.transform.position.x , gameObject.transform.position.y);
				}
				}

			}else if(gameObject.transform.position.y!=movemineral.transform.position.y){

				if(gameObject.transform.position.y>movemineral.transform.position.y){
					move_ai(0,-speed*Time.deltaTime, 0, -lgame.sizey_platform*0.5f);

				if(gameObject.transform.position.y<movemineral.transform.position.y){
					gameObject.transform.position=vSetGetVector2(movemineral.transform.position.x , movemineral.transform.position.y);
				}

				}else{
					move_ai(0,speed*Time.deltaTime, 0,lgame.sizey_platform*0.5f);

				// upeffect shows only while climbing and is hidden on horizontal moves.
				if(upeffect.activeSelf==false)upeffect.SetActive(true);

				if(gameObject.transform.position.y>movemineral.transform.position.y){
					gameObject.transform.position=vSetGetVector2(movemineral.transform.position.x , movemineral.transform.position.y);
				}



				}

			}else{
				// Zero offsets still make move_ai probe the bot's own position when step is 0.
				move_ai(speed*Time.deltaTime,0,0,0);
				// Once cargo reaches capacity the bot returns home; clearing creat_path makes the
				// next frame pick a new target.
				if(sclad>=maxsizesclad){

				Teleport_ai();
				}
				creat_path=false;


			}
			

		}



	}

	void Teleport_ai(){
		// Lands 1.3 units below teleportpos, keeping the current z.
		transform.position=vSetGetVector3(teleportpos.transform.position.x,teleportpos.transform.position.y-1.3f,transform.position.z);
		GameObject leffect=(GameObject)GameObject.Instantiate(lgame.gameitem[2], transform.position, Quaternion.identity);
		GameObject.Destroy(leffect,2.5f);

		init_ai();

	}












	#region "V3V2"
	/// <summary>
	/// One scratch field is reused; Vector3 is a struct, so callers receive a copy.
	/// </summary>
	Vector3 vSetGetVector3(float x, float y,float z){
		v3Temp.x=x;
		v3Temp.y=y;
		v3Temp.z=z;
		return v3Temp;
	}

	Vector2 vSetGetVector2(float x, float y){
		v2Temp.x=x;
		v2Temp.y=y;
		return v2Temp;
	}
	#endregion
}
