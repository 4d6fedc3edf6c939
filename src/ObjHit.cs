/*
 * Plays deathA once when an object named PLAYER enters this trigger. The hit flag re-arms only
 * when PLAYER leaves, so staying inside never repeats the sound.
 */
using UnityEngine;

public class ObjHit : MonoBehaviour
{

    public AudioClip deathA;
    bool hit;
    void Start()
    {

        hit = false;

    }
    void OnTriggerEnter(Collider other)
    {

        if (hit == false)
        {
            if (other.name == "PLAYER")
            {
                GetComponent<AudioSource>().PlayOneShot(deathA);
                hit = true;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.name == "PLAYER")
        {
            hit = false;



        }
    }
}
