/*
 * A floating text label taken from the pool: Show places and colours it, then a coroutine turns it
 * toward the camera, drifts it, fades it out at the end and returns it to the "Popup" pool.
 */
using UnityEngine;
using System.Collections;

public class InGamePopup : MonoBehaviour
{
    public TextMesh text;
    public float TTL;
    public float speed;
    Color color;
    float special_ttl;
    public float fade_time = 1f;

    public void Show(Vector3 point, Color col, string val, float ttl = 0)
    {
        gameObject.SetActive(true);
        transform.position = point;
        text.color = col;
        text.text = val;
        color = col;
        special_ttl = ttl == 0 ? TTL : ttl;
        StartCoroutine("cr_Flash");

        text.GetComponent<Renderer>().sortingOrder = 10;
    }

    IEnumerator cr_Flash()
    {
        float t = 0f;
        Color col = color;
        while(t < special_ttl)
        {
            yield return null;
            transform.LookAt(Camera.main.transform);
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y + 180, 0);
            t += Time.deltaTime;
            transform.Translate(new Vector3(-speed * 7 * Time.deltaTime, speed * Time.deltaTime, 0));
            // Alpha stays at 1 until the last fade_time seconds, then falls linearly; with a 3 s
            // lifetime and fade_time 1, t = 2.5 gives an alpha of 0.5.
            col.a = t < (special_ttl - fade_time) ? 1f : ((special_ttl - t) / fade_time);
            text.color = col;
        }
        MonoPull.Instance.Return(gameObject, "Popup");
    }
}
