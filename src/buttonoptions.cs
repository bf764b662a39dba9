/*
 * Toggles an options panel on mouse release, alternating between the openoption and optionsclose
 * animations with a click sound and tracking which state is showing in open.
 */
using UnityEngine;

public class buttonoptions : MonoBehaviour {
	private bool open;
	public GameObject buttonmenu;
	public GameObject lg;
	// Use this for initialization
	void Start () {
		
	}
	
	 private void OnMouseUp(){
    if(open==false){
    buttonmenu.GetComponent<Animator>().Play("openoption");
    lg.GetComponent<maincontrol>().play_sound(0,0.3f);
	open=true;
    }else{
    buttonmenu.GetComponent<Animator>().Play("optionsclose");
	lg.GetComponent<maincontrol>().play_sound(0,0.3f);
	open=false;
    }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
