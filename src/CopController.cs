/*
 * Escalates pursuit of the player from aggroLvl. Once a second, UpdateStars maps aggroLvl to a
 * rating of 0 to 5 stars. When the rating changes, CreateCops sets a cap and a spawn cooldown for
 * each of five unit kinds and blinks the star icons. Update spawns a unit of a kind whenever its
 * list is below the cap and its cooldown has passed, placing it on ground around the player.
 * CopCarAi removes its own entry when destroyed, freeing room under the caps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CopController : MonoBehaviour
{
    /// <summary>
    /// Height above the player where spawn rays start. With the 500 unit ray length, they reach
    /// ground down to 300 below the player.
    /// </summary>
    const float _aux_height = 200;
    public static CopController Instance;

    /// <summary>
    /// Live units by kind, using the same id as Spawn, prefabs and CopCarAi, from 0 cops to 4
    /// godzilas.
    /// </summary>
    public List<GameObject> copsCar;
    public List<GameObject> cops;
    public List<GameObject> militaryCar;
    public List<GameObject> military;
    public List<GameObject> godzilas;

    public List<GameObject> copsCar2;
    public List<GameObject> cops2;
    public List<GameObject> militaryCar2;
    public List<GameObject> military2;
    public List<GameObject> godzilas2;

    public float aggroLvl;
    int stars;
    public GameObject[] star;

    int star1cop;
    int star2copCar;
    int star3militari;
    int star4militariCar;
    int star5godzila;

    public float star1spawnCD;
    public float star2spawnCD;
    public float star3spawnCD;
    public float star4spawnCD;
    public float star5spawnCD;

    /// <summary>
    /// Ascending aggroLvl thresholds for 1 to 4 stars; forStars5 is the threshold for 5.
    /// </summary>
    public Vector4 forStars;
    public float forStars5;

    public GameObject[] prefabs;

    public float max_spawn_radius;
    public float min_spawn_radius;

    public LayerMask layer_mask;

    /// <summary>
    /// Seconds since each kind last spawned. They keep growing while a kind is at its cap, so a
    /// freed slot can refill on the next frame.
    /// </summary>
    float timer1;
    float timer2;
    float timer3;
    float timer4;
    float timer5;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        StartCoroutine(UpdateStars());
    }

    IEnumerator UpdateStars()
    {
        while (true)
        {
            int originalstars = stars;
            yield return new WaitForSeconds(1);
            // Example: forStars (10, 20, 30, 40), forStars5 50 and aggroLvl 25 pass x and y and
            // stop at z, giving 2 stars.
            if (aggroLvl < forStars.x)
            {
                stars = 0;
            }
            else if (aggroLvl < forStars.y)
            {
                stars = 1;
            }
            else if (aggroLvl < forStars.z)
            {
                stars = 2;
            }
            else if (aggroLvl < forStars.w)
            {
                stars = 3;
            }
            else if (aggroLvl < forStars5)
            {
                stars = 4;
            }
            else
            {
                stars = 5;
            }

            if (originalstars != stars)
            {
                CreateCops();
            }
        }
    }

    void CreateCops()
    {
        // Caps are cleared first, so lowering the rating also lowers them. Units already alive
        // stay.
        star1cop = star2copCar = star3militari = star4militariCar = star5godzila = 0;
        switch (stars)
        {
            case 0:
                Debug.Log("lol bliat");
                // Ratings are checked every second, so pulses can overlap. All pulses last 5.6
                // seconds, so the newest finishes last and sets the final icons.
                StartCoroutine(PulseStars(0));
                break;
            case 1:
                star1cop = 5;
                star1spawnCD = 10;
                StartCoroutine(PulseStars(1));
                break;
            case 2:
                star1cop = 7;
                star2copCar = 2;

                star1spawnCD = 10;
                star2spawnCD = 10;
                StartCoroutine(PulseStars(2));
                break;

            case 3:
                star1cop = 10;
                star2copCar = 3;
                star3militari = 5;

                star1spawnCD = 7;
                star2spawnCD = 7;
                star3spawnCD = 7;
                StartCoroutine(PulseStars(3));
                break;
            case 4:
                star1cop = 12;
                star2copCar = 5;
                star3militari = 10;
                star4militariCar = 4;


                star1spawnCD = 7;
                star2spawnCD = 7;
                star3spawnCD = 7;
                star4spawnCD = 7;
                StartCoroutine(PulseStars(4));
                break;

            case 5:
                star1cop = 12;
                star2copCar = 5;
                star3militari = 10;
                star4militariCar = 10;
                star5godzila = 2;


                star1spawnCD = 7;
                star2spawnCD = 7;
                star3spawnCD = 7;
                star4spawnCD = 7;
                star5spawnCD = 20;
                StartCoroutine(PulseStars(5));
                break;
            default:
                break;
        }
    }

    IEnumerator PulseStars(int st)
    {
        // Seven on/off cycles of 0.8 seconds blink the first st icons for 5.6 seconds.
        for (int i = 0; i < 7; i++)
        {
            yield return new WaitForSeconds(0.4f);
            for (int a = st - 1; a >= 0; a--)
            {
                star[a].SetActive(true);
            }

            yield return new WaitForSeconds(0.4f);
            for (int a = st - 1; a >= 0; a--)
            {
                star[a].SetActive(false);
            }

        }

        // Then only the first st icons are left shown. star needs at least 5 entries for a 5 star
        // rating.
        for (int a = star.Length - 1; a >= 0; a--)
        {
            star[a].SetActive(a < st);
        }
    }

    void Update()
    {
        timer1 += Time.deltaTime;
        timer2 += Time.deltaTime;
        timer3 += Time.deltaTime;
        timer4 += Time.deltaTime;
        timer5 += Time.deltaTime;

        if (cops.Count < star1cop && timer1 > star1spawnCD)
        {
            Spawn(0);
            // The timer resets even when Spawn found no ground, so a failed attempt waits a full
            // cooldown.
            timer1 = 0;
        }
        if (copsCar.Count < star2copCar && timer2 > star2spawnCD)
        {
            Spawn(1);
            timer2 = 0;
        }
        if (military.Count < star3militari && timer3 > star3spawnCD)
        {
            Spawn(2);
            timer3 = 0;
        }
        if (militaryCar.Count < star4militariCar && timer4 > star4spawnCD)
        {
            Spawn(3);
            timer4 = 0;
        }
        if (godzilas.Count < star5godzila && timer5 > star5spawnCD)
        {
            Spawn(4);
            timer5 = 0;
        }
    }

    void Spawn(int id)
    {
        bool error;
        Vector3 pos = GetRndSpawnPosition(out error);
        if (error) return;

        // Skips a kind that has no prefab, for example id 4 when only four prefabs are set.
        if (id + 1 > prefabs.Length) return;

        GameObject obj = Instantiate(prefabs[id]);

        obj.transform.position = pos;
        obj.transform.SetParent(gameObject.transform);
        if (id == 1 || id == 3)
        {
            // A car sits under a holder of its own: grabbing and eating move the car's parent.
            Transform holder = new GameObject(obj.name + "Holder").transform;
            holder.position = pos;
            holder.SetParent(gameObject.transform);
            obj.transform.SetParent(holder);
        }
        obj.SetActive(true);

        // The new unit joins its kind's list, counting against the cap, and its ManAI or CopCarAi
        // is switched on.
        switch (id)
        {
            case 0:
                Instance.cops.Add(obj);
                obj.GetComponent<ManAI>().isOn = true;
                break;
            case 1:
                Instance.copsCar.Add(obj);
                obj.GetComponent<CopCarAi>().isOn = true;
                break;
            case 2:
                obj.GetComponent<ManAI>().isOn = true;
                Instance.military.Add(obj);
                break;
            case 3:
                Instance.militaryCar.Add(obj);
                obj.GetComponent<CopCarAi>().isOn = true;
                break;
            case 4:
                Instance.godzilas.Add(obj);
                obj.GetComponent<ManAI>().isOn = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Drops a random point from a ring around the player straight down until it lands on a layer 0
    /// collider.
    /// </summary>
    private Vector3 GetRndSpawnPosition(out bool error)
    {
        error = false;
        Vector2 rnd = new Vector2();
        bool is_xz_set = false;
        bool is_racast_has_hit_something = false;
        RaycastHit hit = new RaycastHit();
        // Shared by all samples and ray casts, so at most 100 candidates are tried before error is
        // set.
        int forceBreakCounter = 100;

        while (!is_racast_has_hit_something)
        {
            while (!is_xz_set)
            {
                // Example: max 100 and min 40 give a point in a disc of radius 100. It is kept
                // only when its squared length exceeds 1600, that is, farther than 40.
                rnd = Random.insideUnitCircle * max_spawn_radius;
                is_xz_set = rnd.x * rnd.x + rnd.y * rnd.y > min_spawn_radius * min_spawn_radius;

                forceBreakCounter--;
                if (forceBreakCounter <= 0)
                {
                    error = true;
                    print("Err");
                    return Vector3.zero;
                }
            }

            Vector3 pos = new Vector3(rnd.x, _aux_height, rnd.y) + MainConroller.Instance.player.transform.position;
            Ray ray = new Ray(pos, -Vector3.up);

            Physics.Raycast(ray, out hit, 500, layer_mask);

            // No hit, or a hit on another layer in layer_mask, makes the loop sample the ring
            // again.
            is_racast_has_hit_something = hit.collider != null && hit.collider.gameObject.layer == 0;
            is_xz_set = false;
        }
        return hit.point;
    }
}
