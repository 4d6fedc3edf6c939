/*
 * Every half second, turns each listed transform about its local up axis by half of speed in
 * degrees, e.g. 10 degrees with the default 20, in one step.
 */
using System.Collections;
using UnityEngine;

public class RotateGroup : MonoBehaviour
{
    public float speed = 20f;
    public Transform[] objectsToRotate;
    Vector3 currentVector;

    void Start()
    {
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            currentVector = Vector3.up * 0.5f * speed;
            for (int i = 0; i < objectsToRotate.Length; i++)
            {
                objectsToRotate[i].Rotate(currentVector);
            }
        }
    }
}
