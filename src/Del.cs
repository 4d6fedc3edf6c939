/*
 * Plays a death clip when spawned and destroys the object on its 101st fixed step.
 */
using UnityEngine;

public class Del : MonoBehaviour {
	int t=0;
	public AudioClip deathA;
	// Use this for initialization
	void Start () {
		t=0;
		GetComponent<AudioSource>().PlayOneShot (deathA);
	}
	void FixedUpdate(){
		t++;
		if (t > 100) {
						Destroy(gameObject);		
				}
	}
}
