/*
 * Keeps a capped set of pooled NPC objects around the player. Init must run first: it takes the
 * pool and the player and starts the respawn coroutine. On each tick, that coroutine drops entries
 * whose objects were destroyed, returns the ones outside the destroy radius, and spawns one more
 * if the count is under max_objects. A spawn pops an object by a random key, or by a given key in
 * SpawnCops, places it on ground found by raycast, and wraps it in an NPCNode. Each object gets
 * its NPCNode only once, and the node is reused. Death events return the node to the pool and are
 * passed on through OnEated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BotController : MonoBehaviour
{
    public static BotController Instance;
    
    public float max_spawn_radius, min_spawn_radius;
    /// <summary>
    /// Compared against a squared distance, so set this to the radius squared, e.g. 2500 for 50
    /// units.
    /// </summary>
    public float destroy_radius_sqr;
    public int max_objects;
    public float respawn_cd;
    public LayerMask layer_mask;
    public string[] keys;
    private MonoPull pull;
    /// <summary>
    /// objects_spawned holds what is currently out of the pool. all_inited_npc keeps every node
    /// ever made, so a pooled object that comes back again keeps its node and its single OnDeath
    /// subscription.
    /// </summary>
    private List<NPCNode> objects_spawned, all_inited_npc;
    private Transform player;
    public event Action<IInterractible> OnDeath;
    public void Init() {
        Instance = this;
        objects_spawned = new List<NPCNode>(); 
        all_inited_npc = new List<NPCNode>();
        pull = MonoPull.Instance;
        player = MainConroller.Instance.player.transform;
        StartCoroutine("cr_SpawnCD");
    }


    IEnumerator cr_SpawnCD() {
        var wfs = new WaitForSeconds(respawn_cd);
        while (true) {
            yield return wfs;
            // The loop runs backwards because RemoveAt, and ReturnInPull (which removes from this
            // same list), would otherwise skip the item after each one removed.
            for (int i = objects_spawned.Count - 1; i >= 0; i--) {
                // Unity's overloaded null check also catches objects that were destroyed instead
                // of being returned to the pool.
                if (objects_spawned[i].obj == null) {
                    objects_spawned.RemoveAt(i);
                    continue;
                }
                if (Vector3.SqrMagnitude(objects_spawned[i].position - player.position) > destroy_radius_sqr) 
                    ReturnInPull(objects_spawned[i]);
            }
            // Only one spawn happens per respawn_cd, so filling up from empty takes max_objects
            // ticks.
            if (objects_spawned.Count < max_objects) Spawn();   
        }
    }

    private void ReturnInPull(NPCNode node) {
        pull.Return(node.obj, node.pull_key);
        objects_spawned.Remove(node);

    }
    public event Action<IInterractible> OnInit, OnSpawn, OnEated;
    private void Spawn() {

        bool error;
        var spawn_pos = GetRndSpawnPosition(out error);
        if (error) return;
        var obj_key = GetRndObject();
        var obj = pull.Pop(obj_key);
        obj.transform.position = spawn_pos;
        var npc_unit = obj.GetComponent<IInterractible>();
        // Pooled objects are reused, so this search decides whether the object is on its first
        // use. OnItemDeath is subscribed only then, so it is never added twice.
        NPCNode node = all_inited_npc.Find(x => x.obj == obj);
        if (node == null) {
            node = new NPCNode(obj, obj_key);
            all_inited_npc.Add(node);
            npc_unit.OnDeath += OnItemDeath;
            node.inited = true;
            if (OnInit != null) OnInit(npc_unit);
        }
        objects_spawned.Add(node);
        
        if (OnSpawn != null) OnSpawn(npc_unit);
    }

    public void OnItemDeath(IInterractible sender) {
          var node = objects_spawned.Find(x => x.obj == sender.ReturnGameObject());
        // Deaths of objects not currently spawned are ignored, for example one already returned to
        // the pool.
        if (node == null) return;
        ReturnInPull(node);    

        if (OnEated != null) OnEated(node.NPC);
    }

    private void Clear() {
        for (int i = 0; i < objects_spawned.Count; i++) pull.Return(objects_spawned[i].obj, objects_spawned[i].pull_key);
        objects_spawned.Clear();
    }

    const float _aux_height = 200;
    /// <summary>
    /// Samples a point in the ring between min and max radius around the player, casts a ray down
    /// from 200 units above it, and accepts only a hit on a layer-0 collider, retrying otherwise.
    /// Every attempt uses at least one of the 100 circle samples. When they run out, error is set
    /// and Vector3.zero is returned. Example: with radii 30 and 50, the sample (20,10) has squared
    /// length 500, which is below 900, so it is drawn again.
    /// </summary>
    private Vector3 GetRndSpawnPosition(out bool error) {
        error = false;
        Vector2 position_circle = new Vector2();
        bool correct_circle = false; bool correct_ray = false;
        RaycastHit hit = new RaycastHit();
        int iteration_count = 100;
        while (!correct_ray) {
            while (!correct_circle) {
                // The circle's x and y become world x and z on the next step.
                position_circle = UnityEngine.Random.insideUnitCircle * max_spawn_radius;
                correct_circle = position_circle.x * position_circle.x + position_circle.y * position_circle.y > min_spawn_radius * min_spawn_radius;
                iteration_count--;
                if (iteration_count <= 0) {
                    error = true;
                    print("Err");
                    return Vector3.zero;
                }
            }
            Vector3 ray_start_pos = new Vector3(position_circle.x, _aux_height, position_circle.y) + MainConroller.Instance.player.transform.position;
            Ray ray = new Ray(ray_start_pos, -Vector3.up);
            // The ray starts 200 above the player's height, so a length of 500 reaches 300 below
            // it.
            Physics.Raycast(ray, out hit, 500f, layer_mask);
            correct_ray = hit.collider != null && hit.collider.gameObject.layer == 0;
            correct_circle = false; //Это нужно для того чтобы снова попасть в первый цикл. 
        }
        return hit.point;
    }
    private string GetRndObject() {
        // Integer Random.Range excludes its maximum, so every index of keys can be picked.
        return keys[UnityEngine.Random.Range(0, keys.Length)];
    }

    /// <summary>
    /// Follows the same flow as Spawn, but the pool key is the given name instead of a random one.
    /// </summary>
    public void SpawnCops(string name, int id) {

        bool error;
        var spawn_pos = GetRndSpawnPosition(out error);
        if (error) return;
        var obj_key = name;
        var obj = pull.Pop(obj_key);
        obj.transform.position = spawn_pos;
        var npc_unit = obj.GetComponent<IInterractible>();
        NPCNode node = all_inited_npc.Find(x => x.obj == obj);
        if (node == null) {
            node = new NPCNode(obj, obj_key);
            all_inited_npc.Add(node);
            npc_unit.OnDeath += OnItemDeath;
            node.inited = true;
            if (OnInit != null) OnInit(npc_unit);
        }
        objects_spawned.Add(node);
        
        if (OnSpawn != null) OnSpawn(npc_unit);
    }

    /// <summary>
    /// Pairs a pooled object with the key it must be returned under, and caches its IInterractible
    /// when built.
    /// </summary>
    private class NPCNode {
        public GameObject obj;
        public string pull_key;
        public bool inited;
        IInterractible npc;

        public NPCNode(GameObject obj, string pull_key) {
            this.obj = obj;
            this.pull_key = pull_key;
            npc = obj.GetComponent<IInterractible>();
        }

        public Vector3 position { get { return obj.transform.position; } }

        public IInterractible NPC { get { return npc; } }
        
    }
}
