/*
 * Handles the player's pickups. Touching a dropped nlodead object pays 400 money. Triggers named
 * nlohead count down the remaining artefacts, and nlo_0 sets maincontrol's type_game to 1. lg is
 * also assigned by enemey on each kill.
 */
using UnityEngine;
using TMPro;

public class hero : MonoBehaviour 
{
	public lunageme lg;
	public GameObject gmaincontrol;
	// Use this for initialization
	void Start () {
	
	}
	void OnCollisionEnter2D(Collision2D col)
    {
        if(col.transform && lg && col.transform.name == "nlodead")
		{
		   GameObject obj_temp = (GameObject)Instantiate(lg.gameobj[69],transform.position,Quaternion.identity);
		   Destroy(obj_temp,1.5f);
		   Destroy(col.gameObject);
		   lg.play_sound(6);
		   // The 400 is added to both the level and total money; the level total is shown on
		   // gameobj[98], and inter_score rises by 100.
		   int ms = 400;
     	   obj_temp = (GameObject)Instantiate(lg.gameobj[18],transform.position,Quaternion.identity);
		   obj_temp.transform.FindChild("mineratext").GetComponent<TextMeshPro>().text = string.Format("+${0}",ms);
		  Destroy(obj_temp,1.5f);
		   Global.num_monet_level +=ms;
		   Global.num_monet += ms;
		   lg.gameobj[98].GetComponent<TextMeshPro>().text = Global.num_monet_level.ToString();
		   lg.inter_score +=100;
           lg.control_storagy(5.0f);
		}
	}
	void OnTriggerEnter2D(Collider2D col)
   {
   	      // Each name is checked on its own; nlo_0 only changes type_game and spawns nothing.
   	      if(col && col.transform.name == "nlo_0")
		  {
		   gmaincontrol.GetComponent<maincontrol>().type_game = 1;
		  }
   	  if(col && col.transform.name == "nlohead")
		{
		   GameObject obj_temp = (GameObject)Instantiate(lg.gameobj[69],transform.position,Quaternion.identity);
		   Destroy(obj_temp,1.5f);
		   Destroy(col.gameObject);
		   lg.play_sound(6);
		  
		   obj_temp = (GameObject)Instantiate(lg.gameobj[18],transform.position,Quaternion.identity);
		    obj_temp.transform.FindChild("mineratext").GetComponent<TextMeshPro>().text = string.Format("+{0}",Global.txt_artefact[Global.Select_Language]);
		   Destroy(obj_temp,1.5f);
		   lg.num_nlo_head --;
		}
   }
	// Update is called once per frame
	void Update () 
	{
		
	}
}
