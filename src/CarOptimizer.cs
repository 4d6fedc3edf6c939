/*
 * Once per second, deactivates each child CarAI that is farther than 80 units from the player. It
 * reactivates nearer ones that are switched off and not destroyed. Reactivations in one pass are
 * spread out by a second each through onCar. The car's on flag is set at once, and onCar reads it
 * again when the delay ends.
 */
using UnityEngine;
using System.Collections;

public class CarOptimizer : MonoBehaviour
{
    public Transform player;

    Transform[] childs;
    GameObject[] goS;
    CarAI[] carAI;
    float timerCheckDist;

    void Start()
    {
        carAI = GetComponentsInChildren<CarAI>();
        childs = new Transform[carAI.Length];
        goS = new GameObject[carAI.Length];

        for (int i = 0; i < carAI.Length; i++)
        {
            childs[i] = carAI[i].transform;
            goS[i] = carAI[i].gameObject;
        }
    }
    float timer;

    void Update()
    {
        timerCheckDist += Time.deltaTime;
        if (timerCheckDist > 1f)
        {
            timerCheckDist = 0f;
            Vector3 playerPos = player.position;
            // timer counts the reactivations in this pass, so the third car switched back on waits
            // 2 seconds.
            timer = 0f;
            for (int i = 0; i < childs.Length; i++)
            {
                float distance = Vector2Opti.Distance(playerPos, childs[i].position);

                if (distance > 80)
                {
                    if (carAI[i].on)
                    {
                        carAI[i].on = false;
                        carAI[i].onfire = false;
                        goS[i].SetActive(false);
                    }
                }
                else {
                    if (!carAI[i].on && !carAI[i].isDestr )
                    {
                        carAI[i].on = true;
                        StartCoroutine(onCar(timer, i));
                        timer++;
                    }
                }
            }
        }
    }
    IEnumerator onCar(float t, int i)
    {
        yield return new WaitForSeconds(t);
        // Reads on again, so a car switched off during the delay stays inactive.
        goS[i].SetActive(carAI[i].on);
        carAI[i].StartCar();
    }
}
