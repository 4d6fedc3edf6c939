/*
 * After 101 physics steps, spawns the Resources prefab named objname at reP with rotation reR,
 * points matching Hide.men entries at it, and destroys itself.
 */
using UnityEngine;

public class Respavn : MonoBehaviour
{	private int t;

	public Vector3 reP;
	public Vector3 reR;
	public string objname;
	void Start()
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
			for(int i=0;i<Hide.men.Length;i++)
				if(this.gameObject == Hide.men[i])Hide.men[i] = go;
			Object.Destroy(this.gameObject);
		}


	}
}
