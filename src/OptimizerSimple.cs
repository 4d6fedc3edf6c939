/*
 * Same culling and ticking scheme as Optimiser, but for PeopleAISimple walkers, with a 150-unit
 * radius and no destroyed-state check. The distance pass runs every 31st frame, and UpdateC is
 * called every frame on each walker marked on.
 */
using UnityEngine;

public class OptimizerSimple : MonoBehaviour
{
    public Transform player;
    private Transform[] childs; private GameObject[] goS;
    private PeopleAISimple[] peopleAI;
    private int timerCheckDist;

    public OptimizerSimple()
    {

    }

    void Start()
    {
        peopleAI = GetComponentsInChildren<PeopleAISimple>();
        childs = new Transform[peopleAI.Length];
        goS = new GameObject[peopleAI.Length];
        for (int i = 0; i < childs.Length; i++)
        {
            childs[i] = peopleAI[i].transform;
            goS[i] = peopleAI[i].gameObject;
        }
    }

    void Update()
    {

        timerCheckDist++;
        if (timerCheckDist > 30)
        {
            timerCheckDist = 0;

            Vector3 vPos = player.position;
            for (int i = 0; i < childs.Length; i++)
            {

                float dist = Vector2Opti.Distance(vPos, childs[i].position);

                // Walkers beyond 150 units on the ground plane are hidden and skipped; coming back
                // within range reactivates them.
                if (dist > 150)
                {
                    if (peopleAI[i].on)
                    {
                        peopleAI[i].on = false; goS[i].SetActive(false);
                    }
                }
                else
                {
                    if (peopleAI[i].on == false)
                    {
                        peopleAI[i].on = true; goS[i].SetActive(true);
                    }
                }//End else
            }

           
        }

        // Walkers move only here, so a walker with on false stays frozen where it was hidden.
        for (int i = 0; i < peopleAI.Length; i++)
        {
            if (peopleAI[i].on)
                peopleAI[i].UpdateC();
        }

    }
}
