/*
 * When the object named PLAYER enters this trigger, it is swapped for the "PLAYER1" resource
 * prefab at the same pose. The new object gets the respawn data and a blood effect, and a cooldown
 * starts that ignores further hits.
 */
using UnityEngine;

public class CarHit : MonoBehaviour {
	bool hit;
	int t=0;
	public Restart rest;
	public Char_TP charTP;
	public AudioClip deathA;
	// Use this for initialization
	void Awake () {
		hit=false;
		t=0;
	}
	void FixedUpdate(){
		// t grows once per fixed step while hit is set, and clears the flag after it passes 50, so
		// for about fifty steps no new hits count.
		if (hit) {
			if(t>50){
				hit=false;
				t=0;
			}else{
				t++;
			}		
		}	
	}
	void OnTriggerEnter(Collider other){
		if (!hit){
			if (other.name == "PLAYER") {
			GetComponent<AudioSource>().PlayOneShot (deathA);
				GameObject hitHuman=(GameObject)Instantiate(	Resources.Load(""+other.name+"1",typeof(GameObject)));
				hitHuman.transform.position=new Vector3(other.transform.position.x,other.transform.position.y,other.transform.position.z);
				hitHuman.transform.eulerAngles=new Vector3(other.transform.eulerAngles.x,other.transform.eulerAngles.y,other.transform.eulerAngles.z);
				// The replacement takes the name PLAYER, and Restart receives that same name as
				// objname.
				hitHuman.name="PLAYER";
				charTP=other.GetComponent<Char_TP>();
				rest=hitHuman.GetComponent<Restart>();
				// Respawn pose is read from the old player's Char_TP before it is destroyed below.
				rest.reP=charTP.reP;
				rest.reR=charTP.reR;
				rest.objname=hitHuman.name;
				GameObject blood=(GameObject)Instantiate(Resources.Load(("WhiteBlood"), typeof(GameObject)));  
				blood.transform.position=new Vector3(other.transform.position.x,other.transform.position.y,other.transform.position.z);
				blood.transform.eulerAngles=new Vector3(other.transform.eulerAngles.x,other.transform.eulerAngles.y,other.transform.eulerAngles.z);
				blood.transform.parent=hitHuman.transform;
				Destroy(other.gameObject);
				hit=true;
			}
		}
	}
}
