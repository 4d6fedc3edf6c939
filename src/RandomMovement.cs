/*
 * Turns its object toward random headings. One coroutine draws a new offset between -180 and 180
 * degrees each second, and another eases the y angle by a share of that offset each frame. Both
 * start on enable and stop on disable.
 */
using System.Collections;
using UnityEngine;

public class RandomMovement : MonoBehaviour
{
    CharacterController character;
    float randomValue;

    void OnEnable()
    {
        character = GetComponent<CharacterController>();
        StartCoroutine(RandomMove());
        StartCoroutine(RotateChar());
    }

    IEnumerator RotateChar()
    {

        while (true)
        {
            // Lerp at 0.003 moves y by 0.3% of the offset each frame; e.g. an offset of 180 turns
            // 0.54 degrees per frame. Positive offsets lower y.
            gameObject.transform.eulerAngles = new Vector3(gameObject.transform.rotation.eulerAngles.x,
                                    Mathf.Lerp(gameObject.transform.rotation.eulerAngles.y, gameObject.transform.rotation.eulerAngles.y - randomValue, 0.003f),
                                    gameObject.transform.rotation.eulerAngles.z);
            yield return null;
        }
    }

    IEnumerator RandomMove()
    {
        while (true)
        {
            randomValue = UnityEngine.Random.value * 360 - 180;
            yield return new WaitForSeconds(1);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
