/*
 * Spawns debris cubes in a grid at a transform, reusing hidden cubes before instantiating new
 * ones. CreateCube reads the grid size and offset from a Bulidxyz, while CreateCubeInom takes
 * plain arguments. Both fill an x by y by z grid and move each cube into liveCube. CubeDest then
 * throws each cube and, desto seconds later, returns it to UnActiveCube.
 */
using System.Collections.Generic;
using UnityEngine;

public class CubeManager : MonoBehaviour
{
    [System.Serializable]
    public class Bulidxyz
    {
        public int x;
        public int y;
        public int z;
        public Vector3 offset;

        private Bulidxyz(int xi, int yi, int zi, Vector3 iOffset)
        {
            x = xi;
            y = yi;
            z = zi;
            offset = iOffset;
            
        }
    }

    public static CubeManager Instance;
    public GameObject[] cubePref;
    public List<GameObject> liveCube;
    public List<GameObject> UnActiveCube;
    /// <summary>
    /// Lifetime in seconds passed to each cube's DestSec.
    /// </summary>
    public float desto = 1;

    private void Awake()
    {
        Instance = this;
    }

    public void CreateCube(Transform destTransform, Bulidxyz buildxyz)
    {
        // Loops start at 1, so a size of 0 on any axis places no cubes, and 2×2×2 places 8.
        for (int x = 1; x <= buildxyz.x; x++)
        {
            for (int y = 1; y <= buildxyz.y; y++)
            {
                for (int z = 1; z <= buildxyz.z; z++)
                {
                    GameObject CubeB = findCube();
                    if (CubeB != null)
                    {
                        UnActiveCube.Remove(CubeB);
                        liveCube.Add(CubeB);
                        PlaceCube(x, y, z, destTransform, buildxyz.offset, CubeB);
                    }
                    else
                    {
                        // When the pool is empty, a random prefab is instantiated under this
                        // manager. It joins UnActiveCube only after its first timeout.
                        CubeB = Instantiate(cubePref[Random.Range(0, cubePref.Length)]);
                        CubeB.transform.SetParent(gameObject.transform);
                        liveCube.Add(CubeB);
                        PlaceCube(x, y, z, destTransform, buildxyz.offset, CubeB);
                    }
                }
            }
        }
    }
    public void CreateCubeInom(Transform destTransform,int xB, int yB, int zB, Vector3 NOffset)
    {
        for (int x = 1; x <= xB; x++)
        {
            for (int y = 1; y <= yB; y++)
            {
                for (int z = 1; z <= zB; z++)
                {
                    GameObject CubeB = findCube();
                    if (CubeB != null)
                    {
                        UnActiveCube.Remove(CubeB);
                        liveCube.Add(CubeB);
                        PlaceCube(x, y, z, destTransform, NOffset, CubeB);
                    }
                    else
                    {
                        CubeB = Instantiate(cubePref[Random.Range(0, cubePref.Length)]);
                        CubeB.transform.SetParent(gameObject.transform);
                        liveCube.Add(CubeB);
                        PlaceCube(x, y, z, destTransform, NOffset, CubeB);
                    }
                }
            }
        }
    }

    GameObject findCube()
    {
        // Takes the last pooled cube without removing it; callers remove it themselves.
        if (UnActiveCube.Count > 0)
            return UnActiveCube[UnActiveCube.Count - 1];
        else return null;
    }

    void PlaceCube(int x, int y, int z, Transform buildTransform, Vector3 offset, GameObject CubeB)
    {
        // Cubes sit 2.4 apart on world axes, starting 1 past the offset; for x=2 that is
        // position.x + offset.x + 3.4. The transform's rotation is only copied onto each cube, not
        // used for the grid.
        CubeB.transform.position = new Vector3(buildTransform.position.x + offset.x + 1 + (x - 1) * 2.4f, buildTransform.position.y + offset.y + 1 + (y - 1) * 2.4f, buildTransform.position.z + offset.z + 1 + (z - 1) * 2.4f);
        CubeB.transform.rotation = buildTransform.rotation;
        CubeB.SetActive(true);

        // Every prefab needs a CubeDest, which starts the throw and the return timer.
        CubeB.GetComponent<CubeDest>().DestSec(desto);
    }
}
