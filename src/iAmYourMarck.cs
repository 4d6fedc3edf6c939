/*
 * Holds this object at height 100 above its parent, keeping its initial world rotation.
 */
using UnityEngine;

public class iAmYourMarck : MonoBehaviour {

	public Quaternion rotation;
	private Transform pl;

	void Start () {
		pl = transform.parent;
		rotation = transform.rotation;
	}

	void Update () {
		transform.position = new Vector3( pl.position.x, 100, pl.position.z );
		transform.rotation = rotation;
	}
}
