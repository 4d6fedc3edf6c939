using UnityEngine;

public class CarDriver : MonoBehaviour {

	public GameObject car1;
	public GameObject car2;
	//Move Speed
	public float speedMove;
	//Rotation Space
	public float speedRotation;
	//Start Check Point
	public int start;
	//Check point space
	public Vector3[] path;
	int i;

	// Use this for initialization
	void Start () {
		//Count Check Point
		i = 0;

		FindScale ();

		path = new Vector3[i];

		//Find Check Point
		i = 0;
		
		FindPath ();
		i = start;
	}

	void FindScale()
	{	
		GameObject point = GameObject.Find ("point" + i);
		if (point != null) {
			i = i + 1;
			FindScale ();
		} else {
			return;
		}
		
	}

	//find check point
	void FindPath ()
	{
		GameObject point = GameObject.Find("point"+i);
		if (point != null) {
			path[i] = point.transform.position;
			i = i + 1;
			FindPath ();
		} else {
			return;
		}
	}


	void FixedUpdate ()
	{	
		if(!Control.Pause)
		{
		if (i == path.Length) {
				i = 0;
			} else {
				//Rotation to check point
				car1.transform.LookAt(path[i]);
			}
			//Move forward
			car1.transform.position += car1.transform.forward * speedMove;
			car2.transform.localPosition = new Vector3(car1.transform.localPosition.x,car1.transform.localPosition.y,car1.transform.localPosition.z);
			car2.transform.rotation = Quaternion.Slerp (car2.transform.rotation, car1.transform.rotation,  speedRotation);
		}
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.name == "point" + i) {
			i = i + 1;
		}
	}
}
