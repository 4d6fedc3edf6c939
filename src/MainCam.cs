/*
 * Keeps the camera on the target's position and eases its yaw toward the target's yaw by 20% per
 * frame, with pitch and roll held at zero.
 */
using UnityEngine;

public class    MainCam : MonoBehaviour {
	public GameObject target;

	// Update is called once per frame
	void Update () {
		if (target == null) {
						target = GameObject.Find ("GOAT"); 
				}
		transform.position=target.transform.position;		
		transform.rotation=Quaternion.Slerp(transform.rotation, target.transform.rotation,0.2f);
		transform.eulerAngles=new Vector3(0,transform.eulerAngles.y,0);	
	}
}
