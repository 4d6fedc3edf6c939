/*
 * Grants pickup rewards when an object tagged Player enters this trigger. Each nonzero amount of
 * score, health or ammo is added through Control, shown as a floating popup and counted by the
 * task controller. After a pickup the item is either hidden or blocked, and it can be restored 240
 * seconds later. OnDeath is raised with this item on every pickup.
 */
using UnityEngine;

public class AddScores : MonoBehaviour, IInterractible
{
    [SerializeField] private int score;
    [SerializeField] private int hp;
    [SerializeField] private int ammo;
    [SerializeField] private bool setInactiveAfterUse;
    [SerializeField] private bool regenerate;    
    private bool block;
    public string soundOnHit;    

    private void OnTriggerEnter(Collider other)
    {
        // block stops a still-visible item from paying out again each time the player re-enters
        // the trigger.
        if (other.transform.tag == "Player" && !block)
        {
            if (score != 0)
            {
                Control.AddScore(score);
                MainConroller.Instance.PopupMessage("+" + score.ToString(), gameObject.transform, Vector3.up * 4f, Color.white);
                MainConroller.Instance.taskController.IncrementItem(ItemType.Coin);
            }
            if (hp != 0)
            {
                Control.AddHP(hp);
                MainConroller.Instance.PopupMessage("+" + hp.ToString() + " Health", gameObject.transform, Vector3.up * 4f, Color.red);
                MainConroller.Instance.taskController.IncrementItem(ItemType.HealthPack);
            }
            if (ammo != 0)
            {
                Control.AddAmmo(ammo);
                MainConroller.Instance.PopupMessage("Bazooka +" + ammo.ToString() + " shoots", gameObject.transform, Vector3.up * 4f, Color.blue);
                MainConroller.Instance.taskController.IncrementItem(ItemType.Bazooka);
            }
            block = !setInactiveAfterUse;   // a hidden item is taken again once shown (regenerated or popped from its pool)
            AudioM.PlaySound(soundOnHit);
            if (setInactiveAfterUse)
            {
                gameObject.SetActive(false);
            }
            if (regenerate)
                Invoke("Regenerate", 240);
            if (OnDeath != null) OnDeath(this);
        }
    }

    /// <summary>
    /// Undoes both ways of stopping reuse: it reactivates the object and clears block.
    /// </summary>
    private void Regenerate()
    {
        gameObject.SetActive(true);
        block = false;
    }

    public event System.Action<IInterractible> OnDeath;

    public GameObject ReturnGameObject()
    {
        return gameObject;
    }
}   
