using UnityEngine;

public class OptiClass : MonoBehaviour
{
    public OptiClass()
    {

    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
