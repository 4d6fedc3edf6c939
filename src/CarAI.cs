/*
 * Drives a car along a graph of Waypoint nodes, which are the children of Way. Awake collects
 * those nodes, starts at the nearest one unless curNode is already set, and sets speed to the city
 * value. Each Update turns the car toward curNode and moves it forward until it is within 3 units.
 * Then the car may pause and picks a random next node. Stop routines zero both speed and defSpeed,
 * and StartCar restores them. If speed differs from defSpeed, Update resets speed to defSpeed
 * after two seconds. Other methods switch the car off, turn it into a thrown object, or replace it
 * with an explosion and cubes.
 */
using UnityEngine;
using System.Collections;
using System;

public class CarAI : MonoBehaviour
{

    public float citySpeed;
    public string Action = "idle";
    public string Walk = "walk";
    public string Run = "run";
    public float speed = 0.04f;
    public float damping = 6f;
    public bool inCity = true;
    public float highWaySpeed;
    public bool doesAnimations = true;
    public bool isOn = true;
    public bool on = true;
    public GameObject ragdoll;
    public GameObject[] possibleNodes;
    public GameObject curNode;
    public GameObject preNode;
    GameObject newNode;
    public bool doesActions;
    public bool dontBackTrack;
    public bool dontDestroy;
    float defSpeed;
    bool waitForMove;
    CarAI trafficCar;
    public bool playerCloseToCar;
    BoxCollider carCollider;
    Rigidbody rb;

    public event Action<CarAI> OnDestroy;

    public void Awake()
    {
        // Way must be assigned before Awake, because its child count sizes nodes.
        nodes = new GameObject[Way.transform.childCount];
        for (int i = 0; i < Way.transform.childCount; i++)
        {
            nodes[i] = Way.transform.GetChild(i).gameObject;
        }
        if (curNode == null)
            curNode = FindStartNode();

        // Always starts at city speed, whatever inCity holds in the inspector.
        UpdateSpeeds(true);
        rb = GetComponentInChildren<Rigidbody>();
    }

    public GameObject Way;

    GameObject[] nodes;

    private void SetBox()
    {
        carCollider.enabled = true;
    }

    public void StopCar()
    {
        defSpeed = 0;
        speed = 0;
    }

    public void StartCar()
    {
        // While onfire is set, StartCar retries after 2 seconds through StopAndGoCar instead of
        // moving. The car therefore stays stopped until FireStop's timer clears the flag.
        if (!onfire)
        {
            UpdateSpeeds(true);
        }
        else
        {
            StartCoroutine(StopAndGoCar(2f));
        }
    }

    public void StopAndGo(float time)
    {
        // Calls made while the car is already stopped are ignored.
        if (speed != 0 && defSpeed != 0)
        {
            StartCoroutine(StopAndGoCar(time));
        }
    }

    IEnumerator StopAndGoCar(float time)
    {
        StopCar();
        yield return new WaitForSeconds(time);
        StartCar();
    }

    public void FireStop(float time)
    {
        StartCoroutine(fireStopAndGo(time));
    }

    IEnumerator fireStopAndGo(float time)
    {
        onfire = true;
        yield return new WaitForSeconds(time);
        onfire = false;
    }

    public GameObject zadCar;
    public bool onfire;
    public GameObject explosionPrefab;
    Rigidbody[] rbmass;

    public bool isDestr;
    public bool OnFire;

    public void Update()
    {
        if (OnFire)
        {
        }

        if (!isOn)
        {
            return;
        }

        if (!on)
        {
            return;
        }

        // A nearby player holds the car. speed is zeroed every frame but defSpeed is kept, so once
        // the flag clears, the block below restores speed after two seconds.
        if (playerCloseToCar)
        {
            speed = 0;
            return;
        }

        if (speed != defSpeed && !waitForMove)
        {
            // waitForMove lets only one MoveCar coroutine wait at a time.
            waitForMove = true;
            StartCoroutine(MoveCar());
        }
        if (curNode == null)
        {
            gameObject.SetActive(false);
            return;
        }

        Quaternion targetPoint = Quaternion.LookRotation(curNode.transform.position - transform.position);
        // Covers a fraction of the remaining angle each frame; e.g. damping 6 at 60 fps turns a
        // tenth of the way.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetPoint, Time.deltaTime * damping);
        // Within 3 units the node counts as reached. The car does not move on that frame while the
        // next node is chosen.
        if (Vector3.Distance(curNode.transform.position, transform.position) > 3)
        {
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }
        else
        {
            if (doesActions && curNode.GetComponent<Waypoint>().actionNode)
            {
                StartCoroutine(DoAction());
            }
            if (curNode.GetComponent<Waypoint>().trafficNode && curNode.GetComponent<Waypoint>().redLight)
            {
                StartCoroutine(DoAction());
            }
            curNode = FindNewNode();
            // Clearing newNode makes FindNewNode draw a fresh node next time. Otherwise its loop
            // would skip and return the previous choice.
            newNode = null;
        }

        if (curNode == null)
        {
            return;
        }
    }

    bool FindObstacle(RaycastHit[] hits, bool obstacle)
    {
        foreach (RaycastHit hit in hits)
        {
            if (hit.transform != transform &&
                hit.collider.isTrigger &&
                hit.collider.CompareTag("Car"))
            {
                obstacle = true;
            }
        }
        return obstacle;
    }

    IEnumerator MoveCar()
    {
        yield return new WaitForSeconds(2);
        waitForMove = false;
        speed = defSpeed;
    }

    /// <summary>
    /// Does nothing while isOn is false.
    /// </summary>
    public void UpdateSpeeds(bool inCityNow)
    {
        if (!isOn)
            return;
        inCity = inCityNow;
        if (inCity)
        {
            defSpeed = citySpeed;
        }
        else
        {
            defSpeed = highWaySpeed;
        }
        speed = defSpeed;
    }

    /// <summary>
    /// Draws random neighbours of curNode, up to 10 times. With dontBackTrack, a draw equal to
    /// preNode is discarded, so a node whose only neighbour is preNode yields null, and Update then
    /// deactivates the car. A node with no neighbours deactivates the car here and returns preNode.
    /// </summary>
    public GameObject FindNewNode()
    {

        int maxTry = 10;
        possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;

        if (possibleNodes.Length == 0)
        {
            gameObject.SetActive(false);
            return preNode;
        }

        while (newNode == null && maxTry-- > 0)
        {
            newNode = possibleNodes[UnityEngine.Random.Range(0, possibleNodes.Length)];
            if (dontBackTrack && newNode == preNode)
            {
                newNode = null;
            }
        }

        // preNode moves forward even when no new node was found.
        preNode = curNode;
        return newNode;
    }

    public GameObject FindStartNode()
    {
        // Falls back to the car's own object when nodes is empty.
        GameObject tMin = gameObject;
        float minDist = Mathf.Infinity;
        Vector3 currentPos = transform.position;
        foreach (GameObject t in nodes)
        {
            float dist = Vector3.Distance(t.transform.position, currentPos);
            if (dist < minDist)
            {
                tMin = t;
                minDist = dist;
            }
        }
        return tMin;
    }

    IEnumerator DoAction()
    {
        StopCar();
        // Integer Random.Range excludes 12, so the pause is 3 to 11 whole seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(3, 12));
        StartCar();
    }

    public event Action<CarAI> OnDetached;
    public event Action<CarAI> OnAttached;

    public void Shvashen()
    {
        isOn = false; //при отсоединении прикрепленного
    }

    /// <summary>
    /// Turns the car into a thrown object: it is untagged and given a trigger sphere of radius 0.5
    /// and a Rigidbody. After one second OnFire is set, so OnTriggerEnter can end its flight.
    /// </summary>
    public void Kinuli()
    {
        gameObject.tag = "Untagged";
        gameObject.AddComponent<SphereCollider>();
        gameObject.GetComponent<SphereCollider>().isTrigger = true;
        gameObject.GetComponent<SphereCollider>().radius = 0.5f;
        gameObject.AddComponent<Rigidbody>();
        StartCoroutine(Kinulitimer());
    }

    IEnumerator Kinulitimer()
    {
        yield return new WaitForSeconds(1);
        OnFire = true;
    }

    /// <summary>
    /// Spawns the explosion and cubes at the car and then hides it. isDestr keeps CarOptimizer from
    /// reactivating it.
    /// </summary>
    public void Eats()
    {
        Instantiate(explosionPrefab, transform.position, transform.rotation);
        CubeManager.Instance.CreateCubeInom(transform, 1, 2, 2, Vector3.zero);
        gameObject.SetActive(false);
        isDestr = true;
    }

    public void DestrCar()
    {
        Instantiate(explosionPrefab, transform.position, transform.rotation);
        CubeManager.Instance.CreateCubeInom(transform, 1, 2, 2, Vector3.zero);
        gameObject.SetActive(false);
        isDestr = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if (OnFire)
        {
            isDestr = true;
            // Contact with anything outside these tags ends the flight: the body freezes and the
            // object hides. isDestr is set on every contact while OnFire is true, including the
            // listed tags.
            if (other.tag != "Player" && other.tag != "CopCar" && other.tag != "CarAttack" && other.tag != "Car" && other.tag != "CarBack")
            {
                OnFire = false;
                GetComponentInChildren<Rigidbody>().isKinematic = true;
                gameObject.GetComponent<SphereCollider>().enabled = false;
                gameObject.SetActive(false);
            }

        }
    }


    void DestroyProjectile()
    {
        StopCar();
        gameObject.SetActive(false);
    }

}
