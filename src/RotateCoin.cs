using UnityEngine;

public class RotateCoin : MonoBehaviour
{
    public float speed = 20f;
    public enum whichWayToRotate
    {
        AroundX,
        AroundY,
        AroundZ

    }
    public whichWayToRotate way;

    private bool visible;
    
    private void Update()
    {        
        transform.Rotate(Vector3.up * Time.deltaTime * speed);
    }

    private void OnBecomeVisible()
    {
        Debug.Log(gameObject.name);
        enabled = true;
    }

    private void OnBecomeInvisivle()
    {
        Debug.Log(gameObject.name);
        enabled = false;
    }
    
}
