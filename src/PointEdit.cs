/*
 * Holds a start flag, a current index and two GameObject references; no behaviour.
 */
using UnityEngine;

public class PointEdit : MonoBehaviour {
	public bool start;
	public int currIndex;
	public GameObject point;
	public GameObject pointParent;
}
