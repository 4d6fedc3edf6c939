/*
 * Keeps the linked CarTrigger's zadCar set to an object tagged car that is inside this trigger.
 */
using UnityEngine;

public class CarColZad : MonoBehaviour
{

    public CarTrigger carTR;

    void Start()
    {
        
    }

    private void OnTriggerStay(Collider car)
    {
        if(car.tag == "car")
        {
            carTR.zadCar = car.gameObject;
        }
    }

    private void OnTriggerExit(Collider car)
    {
        if (car.tag == "car")
        {
            // Any car leaving clears it, even with another still inside.
            carTR.zadCar = null;
        }
    }
}
