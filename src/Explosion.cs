/*
 * Turns a trigger volume into a one-shot pickup: when the player enters it, it awards score, shows
 * a popup, advances the coin and fuel mission counters, and plays a pooled explosion at its
 * position. The block flag keeps it from firing again while the effect runs, and if regenerate is
 * set, Regenerate clears the flag four minutes after the effect ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : MonoBehaviour
{
    [SerializeField]
    private int score;
    [SerializeField]
    private bool regenerate;
    [SerializeField]
    private bool setInactiveAfterUse;

    public string soundOnHit;

    public bool block;
    public ParticleSystem[] explosions;
    private ParticleSystem currentExplosion;
    public GameObject fireParticles;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            if (!block)
            {
                // Scans the whole pool and keeps the last particle system that is not playing, so
                // if entries 0 and 2 are both idle, entry 2 is used. With none idle, this contact is
                // ignored: nothing is awarded and no busy system is taken.
                for (int i = 0; i < explosions.Length; i++)
                {
                    if (!explosions[i].isPlaying)
                    {
                        currentExplosion = explosions[i];
                    }
                }
                if (currentExplosion == null || currentExplosion.isPlaying) return;

                Control.AddScore(score);
                MainConroller.Instance.PopupMessage("+" + score.ToString(), gameObject.transform, Vector3.up, Color.yellow);
                MainConroller.Instance.taskController.IncrementItem(ItemType.Coin);
                MainConroller.Instance.taskController.IncrementItem(ItemType.FuelAutomat);

                // Set before the effect starts so that further trigger contacts during the
                // explosion are ignored.
                block = true;
                currentExplosion.gameObject.SetActive(true);
                currentExplosion.Play();
                currentExplosion.gameObject.transform.position = gameObject.transform.position;
                StartCoroutine(StopExposion());
                AudioM.PlaySound(soundOnHit);

            }
        }
    }

    IEnumerator StopExposion()
    {
        Instantiate(fireParticles, this.gameObject.transform.position, this.gameObject.transform.rotation);
        yield return new WaitForSeconds(currentExplosion.duration);
        if (regenerate)
        {
            // After 240 seconds the pickup is reactivated and accepts hits again.
            Invoke("Regenerate", 240f);
        }

        currentExplosion.gameObject.SetActive(false);
        currentExplosion.Stop();

        if (setInactiveAfterUse)
        {
            this.gameObject.SetActive(false);
        }
    }

    void Regenerate()
    {
        gameObject.SetActive(true);
        block = false;
    }
}
