/*
 * Dest hides the building by disabling its colliders and mesh renderer, then spawns a
 * buildXYZ-sized debris cube grid at its transform.
 */
using UnityEngine;

public class DestroyableBuild : MonoBehaviour
{

    public CubeManager.Bulidxyz buildXYZ;

    public void Dest()
    {
        Collider[] cols = gameObject.GetComponents<Collider>();

        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].enabled = false;
        }
        
        gameObject.GetComponent<MeshRenderer>().enabled = false;

        CubeManager.Instance.CreateCube(gameObject.transform, buildXYZ);
    }

}
