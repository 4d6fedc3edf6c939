// "suburbScene", the people's part: graph walkers on a sidewalk square that crosses the road, path walkers
// (nav agents, they can be hit, grabbed and eaten) and a simple stroller, each group with its optimiser.
using UnityEngine;
using UnityEngine.AI;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void People(Transform world)
        {
            Transform player = GameObject.Find("PLAYER").transform;
            GameObject explosion = Resources.Load<GameObject>("Prefabs/Explosion");

            // The sidewalk graph sits higher than the road nodes so the two never link; node 2 is an action node.
            Vector3[] walk = { new Vector3(-4, 0.8f, 18), new Vector3(4, 0.8f, 18), new Vector3(4, 0.8f, 32), new Vector3(-4, 0.8f, 32) };
            Transform sidewalk = Obj("Sidewalk", world).transform;
            for (int i = 0; i < 4; i++)
                Node("Walk" + i, sidewalk, walk[i], Quaternion.identity, 4, 15, w => w.actionNode = i == 2);
            foreach (Vector3 at in new[] { new Vector3(-2, 0.8f, 20), new Vector3(2, 0.8f, 30) })
            {
                GameObject man = Walker("Walker", world, at, "Man");
                Add<AI>(man, a => { a.speed = 1; a.doesActions = true; });
            }

            // Path walkers go forward, back or stay on their path of four points (beyond a bazooka blast at the crate).
            Transform path = Obj("WalkPath", world).transform;
            Vector3[] points = { new Vector3(-30, 0, -15), new Vector3(-10, 0, -15), new Vector3(-10, 0, -30), new Vector3(-30, 0, -30) };
            foreach (Vector3 p in points) Obj("Point", path, p);
            Transform people = Add<Optimiser>(Obj("People", world), o => o.player = player).transform;
            foreach (var (name, at, type) in new[] { ("Woman", points[0], ItemType.Woman), ("Old", points[2], ItemType.Old), ("Clown", points[1], ItemType.Cloun) })
            {
                GameObject man = Walker(name, people, at, "Men");
                Add<ItemInfo>(man, i => { i.scores = 7; i.itemType = type; i.soundOnHit = "hit"; });
                Add<PeopleAI>(man, a =>
                {
                    a.path = path; a.points = (Vector3[])points.Clone(); a.manItemType = type; a.explosionPrefab = explosion;
                    a.soundOnHit = "hit"; a.soundOnHit2 = "hit";
                    a.agent = Add<NavMeshAgent>(man, n => n.speed = 2);
                });
            }

            // A stroller walks its three points forward, then back; tagged "Men", the bazooka's blast pushes it.
            Transform stroll = Obj("StrollPath", world).transform;
            foreach (Vector3 p in new[] { new Vector3(-15, 0, 0), new Vector3(-15, 0, 10), new Vector3(-25, 0, 10) }) Obj("Point", stroll, p);
            Transform strollers = Add<OptimizerSimple>(Obj("Strollers", world), o => o.player = player).transform;
            Add<PeopleAISimple>(Walker("Stroller", strollers, new Vector3(-15, 0, 0), "Men"), a =>
            {
                a.path = stroll; a.speed = 1.5f; a.smoothRot = 180; a.SoundOnHit = "hit"; a.soundOnHit2 = "hit";
            });
            Add<CameraGUI>(Obj("CameraGUI", world), g => { g.stats = true; g.nextScene = "oldTown"; });
        }

        /// <summary>A pedestrian body: trigger capsule, kinematic rigidbody, animator and footstep audio.</summary>
        static GameObject Walker(string name, Transform parent, Vector3 at, string tag)
        {
            GameObject go = Obj(name, parent, at, tag);
            Add<CapsuleCollider>(go, c => { c.center = Vector3.up; c.isTrigger = true; });
            Kinematic(go);
            Add<Animator>(go);
            Add<AudioSource>(go);
            return go;
        }
    }
}
