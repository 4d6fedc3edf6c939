/*
 * Culls and drives the PeopleAI walkers under this object. Start caches their transforms and
 * GameObjects in parallel arrays. On a slow timer, Update hides walkers far from the player, and
 * each frame it calls UpdateC on those still on. Walkers are therefore ticked by this object.
 * Vector2Opti supplies the ground-plane distance.
 */
using System;

using UnityEngine;

[Serializable]
public class Vector2Opti
{
    public float x, z; public static Vector2Opti vector = new Vector2Opti(0f, 0f);     
    public Vector2Opti(float x, float z)
    {
        this.x = x; this.z = z;
    }

    /// <summary>
    /// Ignores height: a=(3,10,0) and b=(0,0,4) give 5. Uses the shared static instance as scratch,
    /// so nothing is allocated.
    /// </summary>
    public static float Distance(Vector3 a, Vector3 b)
    {
        vector.x = a.x - b.x;
        vector.z = a.z - b.z;
        return (float)Math.Sqrt(vector.x * vector.x + vector.z * vector.z);
    }
}


public class Optimiser : MonoBehaviour
{
    public Transform player;
    private Transform[] childs; private GameObject[] goS;
    private PeopleAI[] peopleAI;
    private int timerCheckDist;

    public Optimiser()
    {

    }

    void Start()
    {
        // Inactive children are not collected by default, so only walkers active at Start are
        // managed.
        peopleAI = GetComponentsInChildren<PeopleAI>();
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
        // The distance pass runs once every 31 frames.
        if (timerCheckDist > 30)
        {
            timerCheckDist = 0;

            Vector3 vPos = player.position;
            for (int i = 0; i < childs.Length; i++)
            {

                float dist = Vector2Opti.Distance(vPos, childs[i].position);

                if (dist > 60)
                {
                    if (peopleAI[i].on)
                    {
                        peopleAI[i].on = false; goS[i].SetActive(false);
                    }
                }
                else
                {
                    if (peopleAI[i].on == false && peopleAI[i].isdestr == false)
                    {
                        peopleAI[i].on = true; goS[i].SetActive(true);
                    }
                }//End else
            }
        }

        for (int i = 0; i < peopleAI.Length; i++)
        {
            if (peopleAI[i].on && peopleAI[i].isdestr == false)
                peopleAI[i].UpdateC();
        }
    }
}
