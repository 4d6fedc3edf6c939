/*
 * Drives a navmesh character through a small state machine: 0 walks between waypoints, 1 flees to
 * random points, 2 chases the player and 3 is set while an attack runs. Update sets a destination
 * every frame and puts the character to sleep when the player is far away. It also handles death,
 * which reports kills, unregisters cops, hides the body after 3 seconds and schedules a revival
 * 240 seconds later. Other code drives the character through SetState, Shvashen, Kinuli and Eats,
 * which switch the agent off and on around being grabbed, thrown or eaten.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class ManAI : MonoBehaviour
{
    public bool isOn = true;
    NavMeshAgent agent;
    public Vector3 target;
    public GameObject curNode;
    public int state;
    public int health = 10;
    public int scoresForKilling = 7;
    bool canAttack = true;
    public Animator anim;
    public int healthCurrent = 0;
    public HealthIndicator indicator;
    Transform player;
    bool sleep;
    public float agroDistanse = 15f;
    public int id = 9;
    public string typeName;
    public ItemType itemType;
    public string soundDog;
    public int headButted;
    public int butterNum;
    public int damage;
    System.Random randomNode;    
    public bool itsCop;
    public GameObject explosionPrefab;
    public bool onFire = false;
    void Start()
    {
        // health is the maximum; healthCurrent starts full, and the indicator shows the ratio
        // between the two.
        healthCurrent = health;        
        player = MainConroller.Instance.player.transform;        
        randomNode = new System.Random();
        agent = GetComponent<NavMeshAgent>();
        if (curNode != null)
            target = curNode.transform.position;
        anim.SetFloat("speed", 1.1f);
        indicator.Init();
        indicator.value = 1f;
        indicator.Show();
    }

    /// <summary>
    /// Blocks further attacks for about one second, a 0.3 s wind-up plus 0.7 s of recovery. The
    /// animation trigger fires only when rnd is 0, but damage lands whenever the player is still
    /// within 2.5 units after the wind-up.
    /// </summary>
    IEnumerator Attack()
    {        
        canAttack = false;
        int rnd = Random.Range(0, 2);
        anim.SetFloat("speed", 0);
        agent.Stop();
        SetState(3);
        transform.LookAt(player.position);
        transform.rotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
        if (rnd == 0)
        {
            anim.SetTrigger("Attack");
        }
        yield return new WaitForSeconds(0.3f);
        if (Vector3.Distance(player.position, transform.position) < 2.5f)
        {
            if(typeName == "police")
            {
                GameObject.Find("soundKick").GetComponent<AudioSource>().Play();
            }
            DealDameage(damage);
        }
        yield return new WaitForSeconds(0.7f);
        canAttack = true;
        // Chasing resumes only if the character was not switched off or killed during the attack.
        if (isOn)
        {
            SetState(2);
            agent.Resume();
        }

    }

    private void DealDameage(int damage)
    {
        Control.AddHP(-1*damage);
    }

    void Update()
    {
        if (isOn)
        {
            if (!sleep)
            {
                // Patrol: a waypoint counts as reached within 3 units, and the check against
                // agroDistanse runs only every 120th frame.
                if (state == 0)
                {
                    if (Vector3.Distance(transform.position, target) < 3f)
                    {                        
                        FindNewNode();
                    }

                    if (Time.frameCount % 120 == 0 && Vector3.Distance(transform.position, player.position) < agroDistanse)
                    {
                        SetState(2);
                    }
                }
                else if (state == 1)
                {
                    // Flee: each frame has a 1 in 160 chance of picking a new point up to 80 units
                    // away on each horizontal axis.
                    if (Random.Range(0, 160) == 1)
                    {
                        target = transform.position + new Vector3(Random.Range(-80, 80), 0, Random.Range(-80, 80));
                    }

                }
                else if (state == 2)
                {
                    // Chase: the target is 2 units short of the player along this character's
                    // forward direction. An attack is checked within 4 units every 10th frame
                    // while canAttack is set.
                    target = player.position - (gameObject.transform.forward * 2f);
                    if (Time.frameCount % 10 == 0 && canAttack && Vector3.Distance(player.position, transform.position) < 4)
                    {
                        StartCoroutine("Attack");
                    }
                }
                else if (state == 3)
                {
                }


                // The destination is refreshed every frame in every state; in state 3, target
                // keeps its last value while the agent is stopped.
                agent.SetDestination(target);
                // Sleep starts beyond 75 units, checked every 200th frame, and ends within 70
                // units, checked every 30th frame, so a player near one threshold does not flip it
                // at each check.
                if (Time.frameCount % 200 == 0 && Vector3.Distance(transform.position, player.position) > 75f)
                {
                    sleep = true;                    
                    anim.SetFloat("speed", 0f);
                    agent.Stop();
                }
                
                indicator.value = ((float)healthCurrent / health);
                if (healthCurrent <= 0)
                {
                    Debug.Log("smeeeert!");                                        
                    isOn = false;
                    agent.Stop();
                    agent.enabled = false;                    
                    Invoke("Ressurection", 240);                  
                    indicator.value = 0f;
                    indicator.Hide();
                    MainConroller.Instance.taskController.IncrementItem(itemType);
                    MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
                    StartCoroutine(SetInactive());
                }
            }
            else
            {
                if (Time.frameCount % 30 == 0 && Vector3.Distance(transform.position, player.position) < 70)
                {
                    sleep = false;
                    SetState(0);
                    agent.Resume();
                    anim.SetFloat("speed", 1.1f);
                }
            }

        }
    }   

    private IEnumerator SetInactive()
    {
        // Only cops are registered with CopController. id selects the list, and ids outside 0 to 4
        // remove nothing.
        if (itsCop)
        {
            switch (id)
            {
                case 0:
                    CopController.Instance.cops.Remove(gameObject);
                    break;
                case 1:
                    CopController.Instance.copsCar.Remove(gameObject);
                    break;
                case 2:
                    CopController.Instance.military.Remove(gameObject);
                    break;
                case 3:
                    CopController.Instance.militaryCar.Remove(gameObject);
                    break;
                case 4:
                    CopController.Instance.godzilas.Remove(gameObject);
                    break;
                default:
                    break;            
            }
        }
        MainConroller.Instance.player.GetComponent<ObjectPhysics>().UdaliMi(gameObject);
        yield return new WaitForSeconds(3);
        gameObject.SetActive(false);        
    }

    void Ressurection()
    {
        gameObject.SetActive(true);
        // Restores full health and sets up the indicator again. Init returns early after its first
        // call, so only value and Show take effect.
        healthCurrent = health;        
        agent.enabled = true;
        agent.Resume();
        isOn = true;
        indicator.Init();
        indicator.value = 1f;
        indicator.Show();
    }

    void FindNewNode()
    {
        int dice;
        // Picks a random neighbour of the current waypoint, rolling again while it equals the
        // current one. possibleNodes needs at least one other entry, or the loop never ends.
        GameObject[] nodeArray = curNode.GetComponent<Waypoint>().possibleNodes;
        do
        {
            dice = randomNode.Next(0, nodeArray.Length);
        }
        while (curNode == nodeArray[dice]);        
        curNode = nodeArray[dice].gameObject;        
        target = curNode.transform.position;
    }

    public void SetState(int i)
    {
        // Each state sets its own agent speed: 2 to patrol, 6 to flee and 4.5 to chase.
        if (i == 0)
        {
            anim.SetFloat("speed", 1.1f);
            state = 0;
            agent.speed = 2;
        }
        if (i == 1)
        {
            if (typeName == "dog")
            {
                GameObject.Find("soundDog").GetComponent<AudioSource>().Play();
            }
            else
            {
                GameObject.Find("soundManScream").GetComponent<AudioSource>().Play();
            }
            anim.SetFloat("speed", 1.1f);
            state = 1;
            agent.speed = 6;
            target = transform.position + new Vector3(Random.Range(-70, 70), 0, Random.Range(-70, 70));
        }
        if (i == 2)
        {
            // Asking for a chase after more than two head butts sends the character into flight
            // instead, with the same setup as state 1.
            if (headButted > 2)
            {
                if (typeName == "dog")
                {
                    GameObject.Find("soundDog").GetComponent<AudioSource>().Play();
                }
                else
                {
                    GameObject.Find("soundManScream").GetComponent<AudioSource>().Play();
                }
                anim.SetFloat("speed", 1.1f);
                state = 1;
                agent.speed = 6;
                target = transform.position + new Vector3(Random.Range(-70, 70), 0, Random.Range(-70, 70));
            }
            else
            {
                anim.SetFloat("speed", 1.1f);
                state = 2;
                agent.speed = 4.5f;
            }
        }
    }

    public void Shvashen()
    {
        // Stops the AI and the agent; Eats or a landing handled in OnTriggerEnter turns them back
        // on.
        isOn = false;
        agent.enabled = false;
    }

    public void Kinuli()
    {
        // Marks the character as thrown: the tag is removed, onFire is set and a trigger sphere of
        // radius 1.5 is added so OnTriggerEnter sees what it hits.
        gameObject.tag = "Untagged";
        onFire = true;
        gameObject.AddComponent<SphereCollider>();
        gameObject.GetComponent<SphereCollider>().isTrigger = true;
        gameObject.GetComponent<SphereCollider>().radius = 1.5f;        
    }

    public void Eats()
    {
        // Horses, dogs and cats count as eaten animals; every other type counts as an eaten human.
        if (itemType == ItemType.Horse || itemType == ItemType.Dog || itemType == ItemType.Cat)
        {
            MainConroller.Instance.taskController.IncrementItem(ItemType.EatAnimal);
        }
        else
        {
            MainConroller.Instance.taskController.IncrementItem(ItemType.EatHumen);
        }
        isOn = true;
        agent.enabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (onFire)
        {
            // While thrown, the first contact with anything other than the player ends the flight.
            // A dead character explodes and is removed; a living one is tagged Bot again, made
            // kinematic and handed back to its AI.
            if (other.tag != "Player")
            {
                if (healthCurrent <= 0)
                {
                    onFire = false;
                    MainConroller.Instance.taskController.IncrementItem(itemType);
                    MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
                    Instantiate(explosionPrefab, transform.position, transform.rotation);
                    StartCoroutine(SetInactive());
                    Destroy(gameObject);
                    Invoke("DestroyProjectile", 1.0f);
                    return;
                }
                onFire = false;
                gameObject.tag = "Bot";
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                isOn = true;
                agent.enabled = true;
            }
        }
    }

    private void DestroyProjectile()
    {
        Debug.Log("smeeeert!");
        isOn = false;
        agent.Stop();
        agent.enabled = false;
        Invoke("Ressurection", 240);
        indicator.value = 0f;
        indicator.Hide();
        MainConroller.Instance.taskController.IncrementItem(ItemType.Man);
        MainConroller.Instance.taskController.IncrementItem(itemType);
        StartCoroutine(SetInactive());
    }
}
