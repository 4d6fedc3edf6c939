/*
 * Counts FixedUpdate steps; once t exceeds 100 it instantiates the Resources prefab named objname
 * at reP with rotation reR, then destroys itself.
 */
using UnityEngine;

public class Restart : MonoBehaviour
{	private int t;

	public Vector3 reP;
	public Vector3 reR;
    public string objname;
	void Awake()
	{
		t = 0;
	}
	void FixedUpdate()
	{
		t++;
		if(t > 100){
			GameObject go = (GameObject)(Instantiate (Resources.Load (objname, typeof(GameObject)) ) );
			go.transform.position = new Vector3(reP.x, reP.y, reP.z);
			go.transform.eulerAngles = new Vector3(reR.x, reR.y, reR.z);
			go.name = objname;
			Object.Destroy(this.gameObject);
		}


	}
}
