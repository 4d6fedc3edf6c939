/*
 * Spins the object around a chosen local axis at speed degrees per second. The visibility handlers
 * turn the component, and with it the spin, on and off.
 */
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
    public whichWayToRotate way = whichWayToRotate.AroundY;

    private bool visible;
    
    private void Update()
    {        
        transform.Rotate((way == whichWayToRotate.AroundX ? Vector3.right : way == whichWayToRotate.AroundZ ? Vector3.forward : Vector3.up) * Time.deltaTime * speed);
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
