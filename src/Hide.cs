/*
 * Each frame, activates objects tagged Men within 20 units of PLAYER and deactivates farther ones.
 * While PLAYER is absent, all of them are hidden and the search retries.
 */
using UnityEngine;

public class Hide : MonoBehaviour {
	public static GameObject[] men;
	float distanceMin;
	GameObject target;
	// Use this for initialization
	void Start () {
		distanceMin=20;
		target=GameObject.Find("PLAYER");
		// The list is captured once at Start, so CharHit swaps entries in place when it replaces a
		// character.
		men=GameObject.FindGameObjectsWithTag("Men");
	}
	
	// Update is called once per frame
	void Update () {
		float distance=0;
		if(target!=null){
			for(int i=0;i<men.Length;i++){
				distance=Vector3.Distance(target.transform.position, men[i].gameObject.transform.position);
				if(distance>distanceMin){
					men[i].gameObject.SetActive(false);
				}else{
					men[i].gameObject.SetActive(true);
				}			
			}		
		}else{
			target=GameObject.Find("PLAYER");
			for(int i=0;i<men.Length;i++){
					men[i].gameObject.SetActive(false);		
			}	
		}

	}
}
