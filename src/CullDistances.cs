/*
 * Copies distances to the camera's per-layer cull distances each frame, so array changes take
 * effect.
 */
using UnityEngine;

public class CullDistances : MonoBehaviour
{
    public float[] distances;

    void Start()
    {
        Camera c = GetComponent<Camera>();
        c.layerCullDistances = distances;
    }

    void Update()
    {
        Camera c = GetComponent<Camera>();
        c.layerCullDistances = distances;
    }
}
