/*
 * Drives car1 along waypoints named "1point" plus an index, visiting them in descending index
 * order and wrapping from 0 back to the last one. car2 copies car1's position and eases toward its
 * rotation.
 */
using UnityEngine;

public class CarDriver1 : MonoBehaviour {
	public GameObject car1;
	public GameObject car2;
	public float speedMove;
	public float speedRotation;
	public int start;
	public Vector3[] path;
	private int i;
	// Use this for initialization
	void Start () {
		i=0;
		FindScale ();
		// FindScale leaves i at the number of consecutive waypoints found, so 1point0 to 1point4
		// gives a five-slot array.
		path=new Vector3[i];
		i=0;
		FindPath ();
		i = start;
	}
	void FindScale(){
		GameObject faind = GameObject.Find ("1point"+i);
		if (faind!=null) {
			i++;
			FindScale();
		}else{
			return;
		}
	}
	void FindPath(){
		GameObject faind = GameObject.Find ("1point"+i);
		if (faind!=null) {
			path[i]=faind.transform.position;
			i++;
			FindPath();
		}else{
			return;
		}
	}
	void FixedUpdate () {
		if (!Control.Pause) {
			if(i<0){
				// On the wrap frame, LookAt is skipped and the car keeps its last heading.
				i=path.Length-1;
			}else{
				car1.transform.LookAt(path[i]);
			}
			car1.transform.position+=car1.transform.forward*speedMove;
			car2.transform.localPosition=new Vector3(car1.transform.localPosition.x,car1.transform.localPosition.y,car1.transform.localPosition.z);
			car2.transform.rotation=Quaternion.Slerp(car2.transform.rotation,car1.transform.rotation,speedRotation);
		}
	}
	void OnTriggerEnter(Collider other){
		// Only the waypoint currently aimed at moves the index on.
		if (other.name=="1point"+i) {
			i--;	
		}
	}
}
