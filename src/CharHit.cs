/*
 * When PLAYER touches this character, adds 10 score and replaces the character with its
 * name-plus-"1" resource prefab. Passes the starting pose to Respavn and adds raised blood.
 */
using UnityEngine;

public class CharHit : MonoBehaviour {
	Vector3 reP;
	Vector3 reR;
	public Respavn res;
	// Use this for initialization
	void Start () {
		// The pose is saved at Start, so respawn returns the character to where it began, not
		// where it was hit.
		reP=transform.position;
		reR=transform.eulerAngles;
	}
	void OnTriggerEnter(Collider other){
		if (other.name == "PLAYER") {
			Control.score+=10;
			GameObject hitHuman=(GameObject)Instantiate(	Resources.Load(""+name+"1",typeof(GameObject)));
			hitHuman.transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z);
			hitHuman.transform.eulerAngles=new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
			res=hitHuman.GetComponent<Respavn>();
			res.reP=reP;
			res.reR=reR;
			res.objname=name;
			GameObject blood=(GameObject)Instantiate(Resources.Load(("WhiteBlood"), typeof(GameObject)));  
			blood.transform.position=new Vector3(transform.position.x,transform.position.y+1.6f,transform.position.z);
			blood.transform.eulerAngles=new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,transform.eulerAngles.z);
			blood.transform.parent=hitHuman.transform;		
			// Swapping the entry in Hide.men lets Hide keep toggling the replacement instead of
			// the destroyed object.
			for(int z =0;z<Hide.men.Length;z++){
				if(gameObject==Hide.men[z]){
				Hide.men[z]=hitHuman;
				}
			}
						
			Destroy(gameObject);	
		}
	}
}
