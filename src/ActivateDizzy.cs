/*
 * A pickup: when the object named PLAYER touches it, the player turns dizzy, a mushroom is counted
 * and the pickup hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActivateDizzy : MonoBehaviour
{

    public PlayerDizzyEffect dizzy;

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "PLAYER")
        {
            dizzy.TurnOnDizzyTimer(120);
            // Runs on dizzy because this object is deactivated next and would stop its own
            // coroutines, so the pickup returns 240 seconds later.
            dizzy.StartCoroutine(RessurectItem(240));
            this.gameObject.SetActive(false);
            MainConroller.Instance.taskController.IncrementItem(ItemType.Mushroom);
        }
    }

    IEnumerator RessurectItem(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        this.gameObject.SetActive(true);
    }
}
