/*
 * Drives the parent CarAI from this trigger. A CarBack collider entering stops the car and leaving
 * starts it again. A Car-tagged collider staying inside may make it stop and go, with the check
 * running at most once per 2.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarTrigger : MonoBehaviour
{
    CarAI car;
    public GameObject zadCar;
    bool stop = false;

    void Start()
    {
        car = GetComponentInParent<CarAI>();
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("CarBack"))
            car.StopCar();
    }

    public void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Car") && other.gameObject != gameObject && !stop)
        {
            // StartCoroutine runs Stop up to its first yield at once, so the flag is already set
            // for the next stay call.
            StartCoroutine(Stop());
            // A roll over 0–5 above 2.5 gives about even odds.
            if (Random.Range(0f, 5f) > 2.5f)
            {
                car.StopAndGo(2);
            }
        }
    }

    IEnumerator Stop()
    {
        stop = true;
        yield return new WaitForSeconds(2.5f);
        stop = false;
    }


    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("CarBack"))
            car.StartCar();
    }
}
