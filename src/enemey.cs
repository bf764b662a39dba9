/*
 * Walks an enemy left or right across terrain and takes damage, with an upgrade that can double
 * hits. On death it spawns a pickup named nlodead that the hero collects for money. Prefabs come
 * from the gameobj array of the lunageme component on lunagame.
 */
using UnityEngine;
using TMPro;

public class enemey : MonoBehaviour 
{
	public float healt = 100;
	public float speed = 1;
	public GameObject lunagame;
	public int id_enemey;
	public bool stop = false;
	private bool dir = false;
	/// <summary>
	/// Countdown in seconds, lowered each frame by Update and held at zero.
	/// </summary>
	public float creat_rocket = 0;
	
	// Use this for initialization
	void Start () 
	{
		dir = false;
		stop = false;
	    creat_rocket = 0;
		speed = 1;
	}
	public void dead_enemey()
	{
	    GameObject obj_temp = (GameObject)Instantiate(lunagame.GetComponent<lunageme>().gameobj[67],vSetGetVector3(transform.position.x,transform.position.y,-10),
                                                 Quaternion.identity);
        Destroy(obj_temp,2.5f);
        quest.QuestAcept(id_enemey);
		// The name nlodead is what hero matches on collision to pay out; the pickup is parented
		// under gameobj[47] and removed after 20 seconds.
		obj_temp = (GameObject)Instantiate(lunagame.GetComponent<lunageme>().gameobj[68],transform.position,Quaternion.identity);
		obj_temp.transform.parent = lunagame.GetComponent<lunageme>().gameobj[47].transform;
		obj_temp.name = "nlodead";
		Destroy(obj_temp,20.0f);
		// Destroy takes effect at the end of the frame, so the line below still runs.
		Destroy(gameObject);
		
		lunagame.GetComponent<lunageme>().gameobj[13].GetComponent<hero>().lg = lunagame.GetComponent<lunageme>();
		   
	}
	public void min_healt(float min)
	{
		bool  dobble =false;
		// Random.Range with ints returns 0 to 99, so values below 51 give a 51 percent chance to
		// double.
		if(Global.upgrade_add_game[7] >0 && Random.Range(0,100)<51 )
		{
			min *= 2;
			dobble = true;
			
			
		}
		// Text appears only when the final damage is over 2; for example, a hit of 3 doubled reads
		// "-6x2".
		if(lunagame && min > 2)
		{
		GameObject obj_temp = (GameObject)Instantiate(lunagame.GetComponent<lunageme>().gameobj[18],gameObject.transform.position,Quaternion.identity);
		if(dobble)
		{
		  obj_temp.transform.FindChild("mineratext").GetComponent<TextMeshPro>().text = string.Format("-{0}x2",min); 
		}else
		{
		  obj_temp.transform.FindChild("mineratext").GetComponent<TextMeshPro>().text = string.Format("-{0}",min);
		}  
		Destroy(obj_temp,1.5f);
		}
		healt -= min;
	    // Death needs health below 1, so an enemy left with 0.5 survives.
	    if(healt < 1)
		{
		  dead_enemey();   
		}
	}
	// Update is called once per frame
	void Update () {
		
		if(creat_rocket > 0)
		creat_rocket -= Time.deltaTime;
		else
		creat_rocket = 0;
		
		// Terrain checks and movement sit between lock_control and unlock_control.
		lunagame.GetComponent<lunageme>().lock_control();
		int lr_terran = 0;
		LayerMask maskTerran = lunagame.GetComponent<lunageme>().terranmask;
		// A raycast with zero direction only finds colliders at its origin, here 0.3 units to the
		// left.
		RaycastHit2D hit2d = Physics2D.Raycast(vSetGetVector2(gameObject.transform.position.x-0.3f,gameObject.transform.position.y), Vector2.zero,1f, maskTerran);
		if (hit2d)
		{
			lr_terran = 1;
			dir = false;
		}
		hit2d = Physics2D.Raycast(vSetGetVector2(gameObject.transform.position.x+0.3f,gameObject.transform.position.y), Vector2.zero,1f, maskTerran);
		if (hit2d)
		{
			dir = true;
			lr_terran++;
		}
		// Terrain on both sides stops the enemy; terrain on neither side keeps its last direction.
		if(lr_terran != 2  && !stop)
		{
		   if(!dir)
		   {
		     gameObject.transform.Translate(speed*Time.deltaTime,0,0);
		   }
		   else
		   {
		     gameObject.transform.Translate(-speed*Time.deltaTime,0,0);
		   }  
		}
		lunagame.GetComponent<lunageme>().unlock_control();
	}
	  /// <summary>
	  /// Reused scratch vectors; the methods return them by value, so callers get copies.
	  /// </summary>
	  Vector2 v2Temp ;
    Vector3 v3Temp ;
	private Vector2 vSetGetVector2(float  x,float  y)
    {
        v2Temp.x = x;v2Temp.y = y;
        return v2Temp;
    }
    private Vector3 vSetGetVector3(float  x,float  y,float  z)
    {
        v3Temp.x = x;v3Temp.y = y;v3Temp.z = z;
        return v3Temp;
    }
	
}
