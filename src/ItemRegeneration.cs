/*
 * Periodically puts a moved item, or any item that also has a DestroyableBuild, back at its
 * starting pose once the player is far enough away. Start records the pose and launches an endless
 * coroutine. Every timeForRegeneration seconds the coroutine calls RegenerateItem, which strips
 * any Rigidbody and restores pose, active state and, for builds, colliders and renderer.
 */
using System.Collections;

using UnityEngine;

[RequireComponent(typeof(ItemInfo))]
public class ItemRegeneration : MonoBehaviour
{
    public float timeForRegeneration = 240f;
    public float regenerateIfPlayerFarThen = 5f;

    /// <summary>
    /// Pose captured once in Start; every regeneration returns to it.
    /// </summary>
    private Vector3 initialPosition; private Quaternion initialRotation;

    public bool Itsbuild;

    void Start()
    {
        initialPosition = gameObject.transform.position; initialRotation = gameObject.transform.rotation;
        StartCoroutine(CheckIfItemBroken());

        // This flag is set after the coroutine starts, but the coroutine's first check runs only
        // after a full wait, so it always sees the flag.
        if (gameObject.GetComponent<DestroyableBuild>() != null) { Itsbuild = true; }
    }

    private IEnumerator CheckIfItemBroken()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeForRegeneration);

            if (initialPosition != gameObject.transform.position || Itsbuild == true)
            {
                if (DistanceToPlayer() > regenerateIfPlayerFarThen)
                {
                    RegenerateItem();
                }
            }
        }
    }

    private void RegenerateItem()
    {
        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        if (rb != null) Destroy(rb);

        gameObject.transform.position = initialPosition;
        gameObject.transform.rotation = initialRotation;

       
        gameObject.SetActive(true);
        gameObject.GetComponent<ItemInfo>().block = false;

        if (Itsbuild)
        {
            Collider[] cols = gameObject.GetComponents<Collider>();
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = true;
            }
            gameObject.GetComponent<MeshRenderer>().enabled = true;

        }
    }

    private float DistanceToPlayer()
    {
        return Vector3.Distance(gameObject.transform.position,  MainConroller.Instance.player.transform.position);
    }
}
