/*
 * Draws a world-space health bar by scaling the fill sprite along x relative to its starting
 * width. It keeps the bar turned toward the main camera around the vertical axis only, and fades
 * both sprites in or out. Init must run before value is set.
 */
using UnityEngine;
using System.Collections;

public class HealthIndicator : MonoBehaviour
{
    public SpriteRenderer sr_fill;
    public SpriteRenderer sr_back;
    public float anim_time;
    Transform fill_trans;
    float base_x_scale;
    float x_scale;
    bool inited = false;

    Vector3 tmp_vect = Vector3.one;

    public void Init()
    {
        // The guard keeps base_x_scale from being captured again after the bar has shrunk, for
        // example on a second Init call.
        if (inited)
            return;
        fill_trans = sr_fill.transform;
        base_x_scale = fill_trans.localScale.x;
        x_scale = base_x_scale;
        inited = true;
    }

    public float value
    {
        get
        {
            return x_scale / base_x_scale;
        }
        set
        {
            x_scale = base_x_scale * value;
            // tmp_vect keeps y and z at 1, so setting value also resets those axes. A base of 2
            // and a value of 0.25 give an x scale of 0.5.
            tmp_vect.x = x_scale;
            fill_trans.localScale = tmp_vect;
        }
    }

    public void Update()
    {
        transform.LookAt(Camera.main.transform);
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine("cr_Show");
    }

    public void Hide()
    {
        StopAllCoroutines();
        StartCoroutine("cr_Hide");
    }

    IEnumerator cr_Show()
    {
        Color col = Color.white;
        float time = 0f;
        while(time < anim_time)
        {
            yield return null;
            time += Time.deltaTime;
            col.a = time / anim_time;
            sr_back.color = col;
            sr_fill.color = col;
        }
    }

    IEnumerator cr_Hide()
    {
        Color col = Color.white;
        float time = anim_time;
        while (time > 0f)
        {
            yield return null;
            time -= Time.deltaTime;
            col.a = time / anim_time;
            sr_back.color = col;
            sr_fill.color = col;
        }
    }
}
