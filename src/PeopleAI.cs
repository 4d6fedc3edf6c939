/*
 * NavMesh-driven character that loops along a waypoint path and reacts to being pushed, burned or
 * eaten. An Optimiser calls UpdateC each frame, which advances the waypoint index and runs Tick.
 * Tick uses frame counters to pick random walk states, drive nearby audio and play out the
 * knock-down after Push drops health to zero. Kills and kicks go to the task controller, and
 * defeated characters hide themselves and respawn through RegenerateChar.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class PeopleAI : MonoBehaviour
{
    public StateAI stateAI;
    public Transform path;
    public Vector3[] points;
    /// <summary>
    /// on is the culling flag set by Optimiser; isOn is cleared only by Shvashen.
    /// </summary>
    public bool on = true; public bool isOn = true;
    public string soundOnHit;
    public string soundOnHit2;
    /// <summary>
    /// Current waypoint index; Start may overwrite the inspector value with a nearby point.
    /// </summary>
    public int indexStart;
    /// <summary>
    /// Equals points.Length; reaching it wraps the forward index to 0.
    /// </summary>
    private int indexEnd;
    public float regenerationTime = 240f;
    public float speed = 1f;
    public float smoothRot = 1f;
    public float randPath = 1.3f;
    public int health = 3;
    private Transform myTransform;
    private Animator animator;
    public bool isKik;
    private AudioSource audioSource;

    private bool randState = true;

    public ItemType manItemType;

    public NavMeshAgent agent; public GameObject explosionPrefab;
    private Vector3 myPosition;
    private Vector3 vTarget;
    /// <summary>
    /// These counters advance once per UpdateC call, not per second.
    /// </summary>
    private int timeDelayRandom;
    private int timerDelayStay;
    private bool startTickDelay;
    private int timerPush;
    private bool push;
    private float yPosTemp;
    public int scoresForKill = 7;
    public bool isdestr;

    public bool onFire;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        myTransform = transform;
        myPosition = myTransform.position;

        // The first entry is the path's own transform, so points skips it: a path with 4 children
        // gives 5 entries, 4 points and indexEnd 4.
        Transform[] chields = path.GetComponentsInChildren<Transform>();

        points = new Vector3[chields.Length - 1];

        indexEnd = chields.Length - 1;

        for (int i = 0; i < points.Length; i++)
        {
            points[i] = chields[i + 1].transform.position;

            // The last point within 5 ground units of the spawn becomes the start; if none is that
            // close, the inspector index stays.
            if (Vector2Opti.Distance(points[i], myPosition) < 5f)
            {
                indexStart = i;
            }
        }

        vTarget = points[indexStart];

        if (agent == null) agent = GetComponent<NavMeshAgent>();

        animator.SetInteger("switch", 1);
        agent.SetDestination(points[indexStart]);
        stateAI = StateAI.Forw;
        agent.enabled = true;
    }

    private void OnEnable()
    {
        if (!animator)
        {
            animator = GetComponent<Animator>();
        }
        // myTransform is set only in Start, so this skips the first enable, before points exist.
        if (myTransform != null && (stateAI == StateAI.Forw || stateAI == StateAI.Back))
        {
            animator.SetInteger("switch", 1);
            agent.SetDestination(points[indexStart]);
        }
    }

    public void UpdateC()
    {

        // isOn, on and isdestr each stop movement and Tick, so a culled or burned character also
        // freezes its timers.
        if (isOn == false) { return; }

        if (on == false) { return; }

        if (isdestr) { return; }

        if (agent == null) { return; }

        if (stateAI == StateAI.Forw || stateAI == StateAI.Back)
        {
            Vector3 vDist = vTarget - myPosition;

            Quaternion r = Quaternion.LookRotation(vDist);
        }


        if (stateAI == StateAI.Forw)
        {
            // Forward loop: with indexEnd 4 the index runs 0,1,2,3,0,… and advances once the agent
            // is within 3 units of its target.
            if (Vector3.Distance(vTarget, myTransform.position) < 3f)
            {

                indexStart += 1;

                if (indexStart == indexEnd)
                {
                    indexStart = 0;
                }
                agent.SetDestination(points[indexStart]);
                agent.Resume();
                vTarget = points[indexStart];
            }

        }

        if (stateAI == StateAI.Back)
        {
            if (Vector3.Distance(vTarget, myTransform.position) < 3f)
            {
                indexStart -= 1;
                // The backward loop wraps from 0 to the last point, indexEnd - 1.
                if (indexStart < 0) { indexStart = indexEnd - 1; }
                agent.SetDestination(points[indexStart]);
                agent.Resume();
                vTarget = points[indexStart];
            }

        }

        Tick();

    }

    private void Tick()
    {
        if (!push)
        {
            timeDelayRandom += 1;
            if (timeDelayRandom >= 300)
            {
                timeDelayRandom = 0;
                RandomState();
            }

            // Set by RandomState on roll 2; 31 ticks later DelayStay halts the character.
            if (startTickDelay)
            {
                timerDelayStay++;
                if (timerDelayStay > 30)
                {
                    startTickDelay = false;
                    timerDelayStay = 0;
                    DelayStay();
                }
            }

            if (stateAI == StateAI.Forw || stateAI == StateAI.Back)
            {
                // The walking sound is audible only within 10 units of the player.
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
            // Knock-down sequence, keyed to how many ticks have passed since health reached zero.
            if (health <= 0)
            {
                audioSource.volume = 0f;
                timerPush += 1;
                // Ticks 1 to 19 tip the body 5 degrees each, about 95 degrees in all, with the
                // agent off.
                if (timerPush < 20)
                {
                    if (gameObject.transform.Find("sprite") != null) Destroy(gameObject.transform.Find("sprite").gameObject);
                    animator.SetInteger("switch", 0);
                    agent.enabled = false;
                    myTransform.eulerAngles += Vector3.left * 5;
                }

                //SBROS NA STOLB
                if (timerPush == 30)
                {
                    animator.enabled = false;
                    gameObject.GetComponent<Rigidbody>().useGravity = true;
                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    MainConroller.Instance.taskController.IncrementItem(manItemType);
                    MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
                    MainConroller.Instance.player.GetComponent<ObjectPhysics>().UdaliMi(gameObject);
                }

                //ZGINAET
                if (timerPush > 100 && gameObject.activeSelf)
                {
                    // The activeSelf check schedules regeneration once; Tick can keep running on
                    // the hidden object while Optimiser still sees on as true.
                    gameObject.SetActive(false);
                    Invoke("RegenerateChar", regenerationTime);
                }
            }
            else
            {
                // A push that leaves health above zero ends at once: the character runs forward at
                // 3.3, the kick is counted, and a pending isKik also counts its type once.
                push = false;
                stateAI = StateAI.Forw;
                animator.SetInteger("switch", 2);

                agent.SetDestination(points[indexStart]);
                agent.Resume();
                animator.speed = 1f;
                agent.speed = 3.3f;
                speed = 3.3f;
                if (isKik)
                {
                    MainConroller.Instance.taskController.IncrementItem(manItemType);
                    isKik = false;

                }

                MainConroller.Instance.taskController.IncrementItem(ItemType.Mankik);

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
        // Respawn waits until the player is over 50 units away, and otherwise retries every
        // regenerationTime seconds.
        if (Vector3.Distance(gameObject.transform.position, MainConroller.Instance.player.transform.position) > 50)
        {
            timerPush = 0;
            push = false;
            animator.enabled = true;
            animator.SetInteger("switch", 1);
            agent.enabled = true;
            agent.SetDestination(points[indexStart]);
            agent.Resume();
            animator.speed = 0.7f;
            agent.speed = 2f;
            stateAI = StateAI.Forw;
            health = 3;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            gameObject.SetActive(true);
        }
        else
        {
            Invoke("RegenerateChar", regenerationTime);
        }
    }

    private void RandomState()
    {
        // Range with int arguments excludes 3, so rand is 0, 1 or 2: forward, backward, or a
        // delayed stop. Each roll first restarts walking at speed 2.
        int rand = UnityEngine.Random.Range(0, 3);

        animator.SetInteger("switch", 1);
        agent.SetDestination(points[indexStart]);
        agent.Resume();
        agent.speed = 2;
        animator.speed = 0.7f;

        if (rand == 0)
        {
            stateAI = StateAI.Forw;
        }

        if (rand == 1)
        {
            stateAI = StateAI.Back;
        }

        if (rand == 2)
        {
            startTickDelay = true;
        }
    }

    private void DelayStay()
    {
        stateAI = StateAI.Stay;
        animator.SetInteger("switch", 0);
        agent.Stop();
        animator.speed = 1;
    }

    public void Push(int pushPower)
    {
        if (push == true) { AudioM.PlayA(soundOnHit); }

        yPosTemp = myTransform.position.y;
        push = true;
        stateAI = StateAI.Push;
        // With pushPower 1 on full health, 3 becomes 2 and the second hit sound plays; Tick
        // settles the push on its next run.
        health -= pushPower;

        if (health == 2)
        {
            AudioM.PlaySound(soundOnHit2);
        }

        animator.SetInteger("switch", 0);
        agent.Stop();
    }

    public void Shvashen()
    {
        // isdestr is never reset in this class, and Optimiser skips such walkers for both
        // reactivation and UpdateC.
        isOn = false;
        agent.enabled = false;
        animator.enabled = false;
        isdestr = true;
    }

    public void Kinuli()
    {
        // Counts the kill at once and arms onFire, so the next trigger contact with anything not
        // tagged Player or Bot explodes the character.
        onFire = true;
        MainConroller.Instance.taskController.IncrementItem(manItemType);
        MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
    }

    public void Eats()
    {
        // Horse, Dog and Cat count as eaten animals; every other type counts as an eaten human and
        // as a Man. No regeneration is scheduled here.
        if (manItemType == ItemType.Horse || manItemType == ItemType.Dog || manItemType == ItemType.Cat)
        {
            MainConroller.Instance.taskController.IncrementItem(ItemType.EatAnimal);
            MainConroller.Instance.taskController.IncrementItem(manItemType);
        }
        else
        {
            MainConroller.Instance.taskController.IncrementItem(ItemType.EatHumen);
            MainConroller.Instance.taskController.IncrementItem(manItemType);
            MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
        }


        MainConroller.Instance.player.GetComponent<ObjectPhysics>().UdaliMi(gameObject);
        gameObject.SetActive(false);
    }


    public enum StateAI
    {
        Forw,
        Back,
        Stay,
        Push,

    }

    private void OnTriggerEnter(Collider other)
    {
        // A burning character explodes on touching anything not tagged Player or Bot, then is
        // removed from ObjectPhysics and hidden.
        if (onFire && other.tag != "Player" && other.tag != "Bot")
        {
            Debug.Log("UEBALSIA");
            Instantiate(explosionPrefab, transform.position, transform.rotation);
            onFire = false;
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            MainConroller.Instance.player.GetComponent<ObjectPhysics>().UdaliMi(gameObject);
            gameObject.SetActive(false);
        }
    }

    private void DestroyProjectile()
    {
        MainConroller.Instance.player.GetComponent<ObjectPhysics>().UdaliMi(gameObject);
        gameObject.SetActive(false);
    }
}
