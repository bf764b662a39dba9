using UnityEngine;

public class buttonleader : MonoBehaviour {
public GameObject maincontrol;

	// Use this for initialization
	void Start () {
		
	}
	
	 /// <summary>
	 /// Opens the leaderboard on release only if a main control object is assigned.
	 /// </summary>
	 private void OnMouseUp(){
		 if(maincontrol)maincontrol.GetComponent<Highscore>().showLeaderBoard();
	 }
	// Update is called once per frame
	void Update () {
		
	}
}
