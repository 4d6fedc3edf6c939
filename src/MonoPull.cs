/*
 * An object pool keyed by name, built from this object's children. Each child is one pool: its
 * first child is a template used only for cloning, and its other children are the ready objects.
 * Pop hands out an idle object, or clones a new one when none is idle; Return marks the object
 * idle and deactivates it. Init must run first, because it sets Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonoPull : MonoBehaviour
{
    Dictionary<string, List<PullNode>> hash;
    Dictionary<string, GameObject> aux;
    class PullNode
    {
        public GameObject obj;
        public bool active;
    }

    public static MonoPull Instance;

    public void Init()
    {
        Instance = this;
        hash = new Dictionary<string, List<PullNode>>();
        aux = new Dictionary<string, GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            hash.Add(child.name, new List<PullNode>());
            aux.Add(child.name, child.GetChild(0).gameObject);
            for (int a = 1; a < child.childCount; a++)
            {
                hash[child.name].Add(new PullNode() { obj = child.GetChild(a).gameObject });
            }
        }
    }

    public GameObject Pop(string key)
    {
        PullNode tmp = hash[key].Find(x => !x.active);
        if (tmp == null)
            tmp = Extend(key);
        tmp.active = true;
        tmp.obj.SetActive(true);
        return tmp.obj;
    }

    public void Return(GameObject obj, string key)
    {
        // obj must belong to the pool for this key; the overload without a key searches every
        // pool.
        PullNode tmp = hash[key].Find(x => x.obj == obj);
        tmp.active = false;
        tmp.obj.SetActive(false);
    }

    public void Return(GameObject obj)
    {
        string tmp_k = hash.First(x => x.Value.Find(y => y.obj == obj) != null).Key;
        Return(obj, tmp_k);
    }

    PullNode Extend(string key)
    {
        GameObject newB = Instantiate(aux[key]);
        newB.transform.SetParent(aux[key].transform.parent);
        PullNode newNode = new PullNode() { obj = newB };
        hash[key].Add(newNode);
        return newNode;
    }
}
