// "suburbScene", the traffic's part: a one-way road loop of waypoints with a traffic light and cars, two
// scripted path cars, a row of breakable houses and a movable bin.
using System;
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Corners of the road loop around (0, 40); three nodes a side, each facing the next.</summary>
        static readonly Vector3[] RoadCorners = { new Vector3(-15, 0.3f, 25), new Vector3(15, 0.3f, 25), new Vector3(15, 0.3f, 55), new Vector3(-15, 0.3f, 55) };

        static partial void Traffic(Transform world)
        {
            Transform player = GameObject.Find("PLAYER").transform;
            GameObject explosion = Resources.Load<GameObject>("Prefabs/Explosion");
            GameObject light = Obj("TrafficLight", world, new Vector3(17, 3, 25));
            Add<Light>(light);
            Add<TrafficLight>(light);

            // Node 3 (a corner) waits on the light, node 9 is an action node.
            GameObject road = Obj("Road", world);
            for (int i = 0; i < 12; i++)
            {
                Vector3 from = RoadCorners[i / 3], to = RoadCorners[(i / 3 + 1) % 4];
                Node("Node" + i, road.transform, from + (to - from) * (i % 3) / 3f, Quaternion.LookRotation(to - from), 1, 12, w =>
                {
                    w.trafficNode = i == 3; w.trafficLight = light; w.actionNode = i == 9;
                });
            }
            Transform traffic = Add<CarOptimizer>(Obj("Traffic", world), o => o.player = player).transform;
            foreach (int n in new[] { 0, 5, 8 }) Car("Car" + n, traffic, road.transform.GetChild(n), road, explosion);

            GameObject[] driver = PathCar("point", world, new Vector3(45, 0.5f, -20), 30, 40);
            Add<CarDriver>(driver[0], d => { d.car1 = driver[0]; d.car2 = driver[1]; d.speedMove = 0.2f; d.speedRotation = 0.1f; });
            GameObject[] driver1 = PathCar("1point", world, new Vector3(-75, 0.5f, -20), 30, 40);
            Add<CarDriver1>(driver1[0], d => { d.car1 = driver1[0]; d.car2 = driver1[1]; d.speedMove = 0.2f; d.speedRotation = 0.1f; });

            // Nine houses in a row to the south (ten buildings with the shop) that break into a 2x2x2 grid
            // of debris cubes and come back, and a bin the player can push.
            for (int n = 0; n < 9; n++)
            {
                GameObject house = Obj(n == 0 ? "House" : "House" + n, world, new Vector3(25, 0, -20 - 10 * n), "Destroyable");
                Box(house, new Vector3(6, 6, 6)).center = new Vector3(0, 3, 0);
                Add<MeshRenderer>(house);
                Add<ItemInfo>(house, i => { i.scores = 30; i.itemType = ItemType.Building; i.soundOnHit = "hit"; });
                Add<DestroyableBuild>(house, d => d.buildXYZ = Grid(2, 2, 2, new Vector3(-3, 0, -3)));
                Add<ItemRegeneration>(house, r => r.regenerateIfPlayerFarThen = 50);
            }
            GameObject bin = Obj("Bin", world, new Vector3(-12, 0, -8), "IsDynamic");
            Box(bin, Vector3.one).center = new Vector3(0, 0.5f, 0);
            Add<ItemInfo>(bin, i => { i.scores = 5; i.itemType = ItemType.Bin; });
            Add<ItemRegeneration>(bin, r => r.regenerateIfPlayerFarThen = 50);
        }

        /// <summary>A "Node" waypoint: a small trigger box its neighbours' rays find, and a hidden renderer.</summary>
        static Waypoint Node(string name, Transform parent, Vector3 at, Quaternion facing, int slots, float range, Action<Waypoint> setup = null)
        {
            GameObject go = Obj(name, parent, at, "Node");
            go.transform.rotation = facing;
            Box(go, Vector3.one * 0.5f, true);
            Add<MeshRenderer>(go);
            return Add<Waypoint>(go, w => { w.possibleNodes = new GameObject[slots]; w.searchRange = range; setup?.Invoke(w); });
        }

        /// <summary>A trigger box at a local offset (car parts).</summary>
        static GameObject Part(string name, Transform car, float z, string tag, float size)
        {
            GameObject go = Obj(name, car, null, tag);
            go.transform.localPosition = new Vector3(0, 0, z);
            Box(go, new Vector3(size, 1.2f, size), true).center = Vector3.up;
            return go;
        }

        /// <summary>A traffic car on a node: body (tag Car, scored), front (hurts, brakes for cars and bots), back.</summary>
        static CarAI Car(string name, Transform parent, Transform node, GameObject road, GameObject explosion)
        {
            GameObject car = Obj(name, parent, node.position);
            car.transform.rotation = node.rotation;
            GameObject body = Part("Body", car.transform, 0, "Car", 2);
            Add<MeshRenderer>(body);
            Add<ItemInfo>(body, i => { i.scores = 20; i.itemType = ItemType.Car; i.soundOnHit = "hit"; });
            GameObject front = Part("Front", car.transform, 3, "CarAttack", 1.6f);
            Kinematic(front);
            CarTrigger trigger = Add<CarTrigger>(front);
            Add<BotStop>(front);
            Add<CarColZad>(Part("Back", car.transform, -3, "CarBack", 1.6f), z => z.carTR = trigger);
            return Add<CarAI>(car, c => { c.Way = road; c.citySpeed = 6; c.highWaySpeed = 10; c.doesActions = true; c.explosionPrefab = explosion; });
        }

        /// <summary>A rectangle of named trigger points from a corner and a car (driver with a trigger, shell that follows) on the first.</summary>
        static GameObject[] PathCar(string prefix, Transform world, Vector3 corner, float width, float depth)
        {
            for (int i = 0; i < 4; i++)
                Box(Obj(prefix + i, world, corner + new Vector3(i == 1 || i == 2 ? width : 0, 0, i < 2 ? 0 : depth)), Vector3.one * 2, true);
            GameObject car = Obj(prefix + "Car", world, corner);
            Box(car, new Vector3(2, 1.2f, 2), true);
            Kinematic(car);
            Add<AudioSource>(car);
            Add<ObjHit>(car, o => o.deathA = Clip("death"));
            GameObject shell = Obj(prefix + "Shell", world, car.transform.position);
            Add<MeshRenderer>(shell);
            return new[] { car, shell };
        }
    }
}
