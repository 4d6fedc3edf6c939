/*
 * Throws a debris cube and, after time seconds, hides it and returns it to CubeManager's inactive
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CubeDest : MonoBehaviour
{

    public void DestSec(float time)
    {
        // Force reaches up to 1250 per axis (5 × 250), and the vertical part is never downward.
        gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(0.0f, 5.0f), Random.Range(-5.0f, 5.0f)) * 250);

        StartCoroutine(DesTimer(time));
    }

    IEnumerator DesTimer(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
        CubeManager.Instance.liveCube.Remove(gameObject);
        CubeManager.Instance.UnActiveCube.Add(gameObject);
    }
}
