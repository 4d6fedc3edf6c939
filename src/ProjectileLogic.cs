/*
 * Handles a projectile that explodes on its first trigger contact with anything not tagged Player.
 * It spawns an explosion, widens its capsule trigger to radius 40, and destroys itself one second
 * later. During that second, OnTriggerStay hits everything inside: dynamic props are pushed
 * outward, people are pushed and scored, and bots lose health. Scores, popups, sounds and task
 * counts go through Control, MainConroller and AudioM.
 */
using UnityEngine;

public class ProjectileLogic : MonoBehaviour
{
    ItemInfo hittedItem;
    public GameObject explosionPrefab;
    Rigidbody rb;
    bool block;
    public float pushPower = 2f;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnTriggerStay(Collider other)
    {
        // Nothing happens before the explosion starts; until then the small trigger only waits for
        // OnTriggerEnter.
        if (block)
        {
            var o_tag = other.transform.tag;

            if (o_tag == "IsDynamic")
            {
                // Props without a Rigidbody get one so they can be thrown.
                if (other.GetComponent<Rigidbody>() == null)
                {
                    other.gameObject.AddComponent<Rigidbody>();
                }
                var distV = (other.transform.position - transform.position).normalized;

                // Sets velocity instead of adding force, so a prop moves at pushPower units per
                // second directly away from the blast centre.
                other.GetComponent<Rigidbody>().velocity = distV * pushPower;
                hittedItem = other.gameObject.GetComponent<ItemInfo>();
                AddScores(hittedItem);
            }
            else if (o_tag == "Men")
            {
                PeopleAI people = other.transform.GetComponent<PeopleAI>();
                // Only living characters are hit. OnTriggerStay repeats while they stay in range,
                // so this branch can run many times for one character.
                if (people && people.health > 0)
                {
                    people.Push(3);
                    HitMessage(people.health);
                    AudioM.PlaySound(people.soundOnHit);
                }

                PeopleAISimple peopleSimple = other.transform.GetComponent<PeopleAISimple>();
                if (peopleSimple && peopleSimple.health > 0)
                {
                    peopleSimple.Push(3);
                    HitMessage(peopleSimple.health);
                    AudioM.PlaySound(peopleSimple.SoundOnHit);
                }

                // Whether this scores is decided by the item's own block flag in AddScores.
                hittedItem = other.gameObject.GetComponent<ItemInfo>();
                AddScores(hittedItem);
            }
            else if (o_tag == "Bot")
            {
                ManAI bot = other.gameObject.GetComponent<ManAI>();

                // Deals 100 damage per call. HitBotMessage then picks the kill or damage popup.
                bot.healthCurrent -= 100;

                HitBotMessage(bot, 100);     
            }
        }
    }

    private void HitBotMessage(ManAI bot, int damage)
    {
        // At zero health or below, the bot gives a kill popup and scoresForKilling; otherwise a
        // damage popup is shown. Both depend on isOn.
        if (bot.healthCurrent <= 0 && bot.isOn)
        {
            MainConroller.Instance.PopupMessage(bot.itemType.ToString() + "Killed", MainConroller.Instance.player.transform, Vector3.up * 2, Color.red);
            Control.AddScore(bot.scoresForKilling);
            MainConroller.Instance.PopupMessage("+" + bot.scoresForKilling.ToString(), MainConroller.Instance.player.transform, Vector3.up * 3, Color.yellow);
        }
        else if (bot.isOn) MainConroller.Instance.PopupMessage("-" + damage.ToString(), MainConroller.Instance.player.transform, Vector3.up * 2, Color.red);
    }

    void HitMessage(int charHealth)
    {
        // Every hit on a living character adds a flat 120 before the death check.
        int scoresAdded = 120;
        Control.AddScore(scoresAdded);
        MainConroller.Instance.PopupMessage("+" + scoresAdded.ToString(), MainConroller.Instance.player.transform, Vector3.up * 3, Color.yellow);
        // The health passed in was read after Push.
        if(charHealth <= 0)
        {
            MainConroller.Instance.PopupMessage("Human Killed", MainConroller.Instance.player.transform, Vector3.up * 2, Color.red);
            MainConroller.Instance.taskController.IncrementItem(ItemType.BazookaKill);
        }
    }

    void AddScores(ItemInfo hittedItem)
    {
        // The item's block flag means each prop scores, plays its sound and counts toward tasks
        // only once, however many steps it stays in the blast.
        if (hittedItem != null && !hittedItem.block)
        {
            Control.AddScore(hittedItem.scores);
            hittedItem.block = true;

            if (hittedItem.soundOnHit != null && hittedItem.soundOnHit != string.Empty)
            {
                AudioM.PlaySound(hittedItem.soundOnHit);
            }

            // x lies in -1..1, y is 2 and z lies in 0..1, so popups from one blast spread apart.
            Vector3 popupOffset = new Vector3((Random.value * 2) - 1, 2, Random.value);

            MainConroller.Instance.PopupMessage("+" + hittedItem.scores.ToString(), MainConroller.Instance.player.transform, popupOffset, Color.yellow);
            MainConroller.Instance.taskController.IncrementItem(hittedItem.itemType);
        }
    }

    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            // block makes the blast setup run only once; later contacts are ignored.
            if (!block)
            {
                block = true;
                GetComponent<CapsuleCollider>().radius = 40;
                Instantiate(explosionPrefab, transform.position, transform.rotation);
                Invoke("DestroyProjectile", 1);
            }
        }

    }

    void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
