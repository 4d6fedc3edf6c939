/*
 * Draws a half-unit sphere gizmo in this object's color while it is selected.
 */
using UnityEngine;

public class GizmoPoint : MonoBehaviour {
    public Color color = Color.red;

    void OnDrawGizmosSelected()
    {
        Gizmos.color = color;
        Gizmos.DrawSphere(transform.position, 0.5f);
    }
}
