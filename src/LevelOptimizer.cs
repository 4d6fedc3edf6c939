using UnityEngine;

public class LevelOptimizer : MonoBehaviour {
    public LevelOptimizer()
    {
        
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
