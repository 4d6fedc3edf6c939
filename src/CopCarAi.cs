/*
 * Steers this unit toward the player with a NavMeshAgent and handles its removal. While isOn,
 * Update waits until the player is within agroDistanse, then keeps re-targeting the player. Kinuli
 * arms the unit as thrown. Its next contact with anything not tagged Player explodes it and leads
 * to Stop, which 2 seconds later removes it from the CopController list chosen by id, leaves
 * debris cubes and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CopCarAi : MonoBehaviour
{
    NavMeshAgent agent;

    public Vector3 target;
    /// <summary>
    /// 0 means idle, waiting for the player to come within agroDistanse; 1 means chasing. Nothing
    /// in this class sets it back to 0.
    /// </summary>
    public int state = 0;

    Transform player;
    /// <summary>
    /// Picks the CopController list this unit leaves: 0 cops, 1 copsCar, 2 military, 3 militaryCar,
    /// 4 godzilas.
    /// </summary>
    public int id;

    public GameObject explosionPrefab;
    public int scoreForKill;

    public bool onFire;
    public bool isOn = true;
    public float agroDistanse = 120;
    public float agroDistanse2 = 10;
    void Start()
    {
        player = MainConroller.Instance.player.transform;
        agent = GetComponent<NavMeshAgent>();
    }

    public void Stop()
    {
        StartCoroutine(OffGO());
        agent.Stop();
        isOn = false;
        Debug.Log("WTF");
    }

    IEnumerator OffGO()
    {
        Debug.Log("off2");
        yield return new WaitForSeconds(2f);
        Debug.Log("off");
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
        }
        Instantiate(explosionPrefab, transform.position, transform.rotation);
        CubeManager.Instance.CreateCubeInom(transform, 1, 2, 2, Vector3.zero);
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (isOn)
        {
            if (state == 0)
            {
                // Distance is checked only every 120th frame, so an idle unit may notice the
                // player up to 119 frames late.
                if (Time.frameCount % 120 == 0 && Vector3.Distance(transform.position, player.position) < agroDistanse)
                {
                    state = 1;
                }
            }
            else if (state == 1)
            {
                // Re-targets every 30th frame. Speed rises to 30 once the player is inside
                // agroDistanse2 and is not lowered again here.
                if (Time.frameCount % 30 == 0)
                {
                    if (Vector3.Distance(transform.position, player.position) < agroDistanse2)
                    {
                        agent.speed = 30f;
                    }
                    target = player.position;
                    agent.Resume();
                    agent.SetDestination(target);
                }
            }
        }
    }

    IEnumerator SetInactive()
    {
        yield return new WaitForSeconds(7);
        Instantiate(explosionPrefab, transform.position, transform.rotation);
        CubeManager.Instance.CreateCubeInom(transform, 1, 2, 2, Vector3.zero);
        gameObject.SetActive(false);
    }

    public void Eats()
    {
        if (id == 1) CopController.Instance.copsCar.Remove(gameObject);
        if (id == 3) CopController.Instance.militaryCar.Remove(gameObject);
        CubeManager.Instance.CreateCubeInom(transform, 1, 2, 2, Vector3.zero);
        gameObject.SetActive(false);
        isOn = true;
    }

    public void Shvashen()
    {
        isOn = false;
    }

    public void Kinuli()
    {
        onFire = true;
        // Trigger sphere of radius 2 so the thrown unit detects what it hits.
        gameObject.AddComponent<SphereCollider>();
        gameObject.GetComponent<SphereCollider>().isTrigger = true;
        gameObject.GetComponent<SphereCollider>().radius = 2;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Turning onFire off below makes later contacts ignored.
        if (onFire && other.tag != "Player")
        {
            Debug.Log("vrezalis");
            Instantiate(explosionPrefab, transform.position, transform.rotation);
            onFire = false;
            // Stop runs a second later and OffGO waits two more, so the unit vanishes about 3
            // seconds after impact.
            Invoke("DestroyProjectile", 1);
            // A kinematic body holds the unit where it hit.
            GetComponent<Rigidbody>().isKinematic = true;
            gameObject.GetComponent<SphereCollider>().enabled = false;
            isOn = true;
        }
    }

    void DestroyProjectile()
    {
        Stop();
    }
}
