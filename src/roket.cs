using UnityEngine;

/// <summary>
/// Homing rocket made by lunageme.creat_roketa. It flies at the target and hits it once when close:
/// a monster or the rival when benemey is true, the hero when false.
/// </summary>
public class roket : MonoBehaviour {
	public bool benemey;
	public GameObject lg;
	public GameObject target;
	public float damage;
	// 4 units per second covers the 5-unit firing range well within the rocket's 3 s life.
	public float speed = 4;
	private bool explode = false;
	Vector3 v3Temp;

	// Update is called once per frame
	void Update () {
		if(explode) return;
		if(!target) {
			Destroy(gameObject);
			return;
		}
		Vector3 d = target.transform.position - transform.position;
		d.z = 0;
		float step = speed * Time.deltaTime;
		if(d.magnitude > step) {
			transform.Translate(d.normalized * step);
			return;
		}
		explode = true;
		lunageme lunascena = lg.GetComponent<lunageme>();
		int puf = 62;
		if(benemey) {
			if(target.GetComponent<enemey>()) target.GetComponent<enemey>().min_healt(damage);
			else if(target.GetComponent<aienemey>()) target.GetComponent<aienemey>().min_damage(damage);
		} else {
			lunascena.energey_min_damage(damage,true);
			// Energy below 0 sends the hero back by teleport and clears the storage, as liser does.
			if(lunascena.inter_energy < 0) {
				lunascena.Teleport_hero(0);
				lunascena.clear_storage();
			}
			puf = 53;
		}
		GameObject pgame_puf = (GameObject)Instantiate(lunascena.gameobj[puf], vSetGetVector3(target.transform.position.x, target.transform.position.y, -10), Quaternion.identity);
		Destroy(pgame_puf, 1.5f);
		lunascena.play_sound(3);
		Destroy(gameObject);
	}
	Vector3 vSetGetVector3(float x, float y, float z)
	{
		v3Temp.x = x;
		v3Temp.y = y;
		v3Temp.z = z;
		return v3Temp;
	}
}
