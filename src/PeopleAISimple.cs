/*
 * Lightweight walker that moves itself along a waypoint path without a NavMesh. It goes back and
 * forth between the first and last point, with a random sideways offset on each target.
 * OptimizerSimple calls UpdateC each frame, which steps the transform toward vTarget, picks the
 * next waypoint on arrival and runs Tick for nearby audio and the push reaction. When Push drops
 * health to zero, Tick plays a short fall, hands the body to physics, counts the kill, hides the
 * object and schedules RegenerateChar.
 */
using UnityEngine;
using System;

public class PeopleAISimple : MonoBehaviour
{
    public StateAI stateAI;
    public Transform path;
    public string SoundOnHit;
    public string soundOnHit2;
    public int indexStart;
    private int indexEnd;
    public float regenerationTime = 240f;
    public float speed = 1f;
    public float smoothRot = 1f;
    public float randPath = 1.3f;
    public int health = 3;
    private Transform myTr;
    private Animator animator;
    private AudioSource audioSource;

    private bool randState = true;

    public Vector3[] points;

    public bool on = true;

    private Vector3 vPosCur;
    private Vector3 vTarget;
    private int timeDelayRandom;
    private int timerDelayStay;
    private bool startTickDelay;
    private int timerPush;
    private bool push;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        myTr = transform;
        vPosCur = myTr.position;

        // Index 0 of the list is the path's own transform, so points holds only its children and
        // indexEnd equals points.Length.
        Transform[] chields = path.GetComponentsInChildren<Transform>(); points = new Vector3[chields.Length - 1]; indexEnd = chields.Length - 1;
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = chields[i + 1].transform.position;
            if (Vector2Opti.Distance(points[i], vPosCur) < 5f)
            {
                indexStart = i;
            }
        }

        vTarget = points[indexStart];
        animator.SetInteger("switch", 1);
        animator.speed = 0.7f;

        stateAI = StateAI.Forw;
    }

    private void OnEnable()
    {
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }
        if (stateAI == StateAI.Forw || stateAI == StateAI.Back)
            animator.SetInteger("switch", 1);
    }

    public void UpdateC()
    {

        if (stateAI == StateAI.Forw || stateAI == StateAI.Back)
        {
            vPosCur = myTr.position;
            // MoveTowards never overshoots and lands exactly on vTarget, which the exact equality
            // checks below rely on.
            myTr.position = Vector3.MoveTowards(myTr.position, vTarget, Time.deltaTime * speed);

            Vector3 vDist = vTarget - vPosCur;
            Quaternion r = Quaternion.LookRotation(vDist);
            // smoothRot is in degrees per second, so the default turns 1 degree per second.
            myTr.rotation = Quaternion.RotateTowards(myTr.rotation, r, Time.deltaTime * smoothRot);
        }


        if (stateAI == StateAI.Forw && myTr.position == vTarget)
        {
            indexStart += 1;

            // Reaching indexEnd switches to Back. points[indexEnd] is out of range, so the catch
            // leaves vTarget unchanged. The Back check below then fires in the same call and
            // targets the last point again. With 4 points the index runs 0,1,2,3, then 3,2,1,0.
            if (indexStart == indexEnd) { stateAI = StateAI.Back; }

            if (indexStart > -1)
            {
                try { vTarget = points[indexStart] + transform.right * UnityEngine.Random.Range(-randPath, randPath); }
                catch (IndexOutOfRangeException) { }

            }

        }

        if (stateAI == StateAI.Back && myTr.position == vTarget)
        {
            indexStart -= 1;
            // Dropping below 0 switches to Forw with the target unchanged, so the next call's
            // forward check moves the index back to 0.
            if (indexStart < 0) { stateAI = StateAI.Forw; }
            if (indexStart > -1)
                vTarget = points[indexStart] + transform.right * UnityEngine.Random.Range(-randPath, randPath);

        }

        Tick();

    }

    private void Tick()
    {
        if (!push)
        {
            if (stateAI == StateAI.Forw || stateAI == StateAI.Back)
            {
                if (Vector3.Distance(gameObject.transform.position, MainConroller.Instance.player.transform.position) < 10)
                {
                    audioSource.volume = 0.15f;
                    audioSource.pitch = 0.5f;
                }
                else
                {
                    audioSource.volume = 0f;
                }
            }
            else
            {
                audioSource.volume = 0f;
            }


        }//End if !push

        //SMERT
        if (push)
        {
            if (health <= 0)
            {
                audioSource.volume = 0f;
                timerPush += 1;
                // Ticks 1 to 14 tip the body at 180 degrees per second and slide it forward; tick
                // 15 does nothing.
                if (timerPush < 15)
                {
                    animator.SetInteger("switch", 0);
                    myTr.eulerAngles += Vector3.left * 180 * Time.deltaTime;
                    myTr.position += myTr.forward * Time.deltaTime;
                }

                //SBROS NA STOLB
                if (timerPush == 16)
                {
                    // At tick 16 physics takes over and one Man kill is counted.
                    animator.enabled = false;
                    gameObject.GetComponent<Rigidbody>().useGravity = true;
                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
                }

                //ZGINAET
                if (timerPush > 100 && gameObject.activeSelf)
                {
                    // The activeSelf check keeps to a single scheduled regeneration once the
                    // object is hidden.
                    gameObject.SetActive(false);
                    Invoke("RegenerateChar", regenerationTime);
                }
            }
            else
            {
                // push is not cleared here, so a surviving character repeats this branch every
                // tick, running at 3.3 with the higher pitch, until RegenerateChar resets it.
                stateAI = StateAI.Forw;
                animator.SetInteger("switch", 2);
                animator.speed = 1f;
                speed = 3.3f;

                if (Vector3.Distance(gameObject.transform.position, MainConroller.Instance.player.transform.position) < 10)
                {
                    audioSource.volume = 0.15f;
                    audioSource.pitch = 1.3f;
                }
                else
                {
                    audioSource.volume = 0f;
                }
            }
        }

    }

    private void RegenerateChar()
    {
        // Respawns only when the player is over 50 units away, and otherwise retries after another
        // regenerationTime.
        if (Vector3.Distance(gameObject.transform.position, MainConroller.Instance.player.transform.position) > 50)
        {
            gameObject.SetActive(true);
            timerPush = 0;
            push = false;
            animator.enabled = true;
            animator.SetInteger("switch", 1);
            animator.speed = 0.7f;
            stateAI = StateAI.Forw;
            health = 3;
            speed = 1f;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
        }
        else
        {
            Invoke("RegenerateChar", regenerationTime);
        }
    }

    public void Push(int pushPower)
    {
        // Repeat hits play the first sound; bringing health to exactly 2 plays the second.
        if (push == true) { AudioM.PlaySound(SoundOnHit); }
        push = true;
        stateAI = StateAI.Push;
        health -= pushPower;

        if (health == 2)
        {
            AudioM.PlaySound(soundOnHit2);
        }
    }

    public enum StateAI
    {
        Forw,
        Back,
        Stay,
        Push,
    }
}
