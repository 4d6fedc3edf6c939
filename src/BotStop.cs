/*
 * Stops the parent car with StopAndGo(4) when an object tagged Bot or Man enters.
 */
using UnityEngine;

public class BotStop : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bot" || other.tag == "Man")
        {
            gameObject.GetComponentInParent<CarAI>().StopAndGo(4);
        }
    }
}
