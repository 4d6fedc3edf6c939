// "suburbScene", the pickups' part: pickups, zones and attack targets around the player's start (the
// origin, facing +z). Ahead: coin, mushroom, health, ammo. Left: a pedestrian, a bot, a building.
// Right: a parked car, a cop car, a military car. Behind: the fuel automat, a bench, the quest box
// and its zone, and a row of street objects. The bodies and moving cars are the traffic's
// (SuburbPeople.cs, SuburbTraffic.cs).
using UnityEngine;
using UnityEngine.AI;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Pickups(Transform world)
        {
            GameObject explosion = (GameObject)Resources.Load("Prefabs/Explosion");
            ScenePickup("Coin", world, 8, "score", 10, "coin");
            Add<ActivateDizzy>(Sphere(Obj("Mushroom", world, new Vector3(0, 0, 12), null, IgnoreRaycast), 1, true).gameObject,
                a => a.dizzy = GameObject.Find("Dizzy").GetComponent<PlayerDizzyEffect>());
            ScenePickup("Health", world, 16, "hp", 20, "health");
            ScenePickup("Ammo", world, 20, "ammo", 1, "ammo");

            GameObject automat = Obj("FuelAutomat", world, new Vector3(0, 0, -6), null, IgnoreRaycast);
            Box(automat, new Vector3(1.5f, 2.5f, 1.5f), true);
            GameObject fire = Prefab("Prefabs/Fire", Obj("Fire"));
            Add<ParticleSystem>(fire);
            Explosion boom = Add<Explosion>(automat, e => { e.soundOnHit = "shot"; e.fireParticles = fire; });
            boom.explosions = new ParticleSystem[2];
            for (int i = 0; i < 2; i++)
            {
                boom.explosions[i] = Add<ParticleSystem>(Obj("Blast" + i, automat.transform), p => p.duration = 1.5f);
                boom.explosions[i].gameObject.SetActive(false);
            }
            Set(Set(boom, "score", 30), "regenerate", true);

            Prop("Bench", world, new Vector3(-5, 0, -6), 5, ItemType.Bench);
            Prop("QuestBox", world, new Vector3(5, 0, -6), 5, ItemType.Box);
            Box(Add<CheckQuestItem>(Obj("QuestZone", world, new Vector3(5, 0, -12), null, IgnoreRaycast), q => q.tagName = "IsDynamic").gameObject,
                new Vector3(4, 3, 4), true);

            // Behind the start, a row of the street objects the street-object missions count (two fences):
            // pushed and scored once, back in place when the player is far, as the bin is.
            ItemType[] street = { ItemType.Fence, ItemType.Bin, ItemType.Svetofor, ItemType.Lamp, ItemType.Zontik,
                ItemType.Hezlong, ItemType.Nadgrob, ItemType.Hudrant, ItemType.Klumba, ItemType.Fence };
            for (int i = 0; i < street.Length; i++)
                Add<ItemRegeneration>(Prop("Street" + i, world, new Vector3(0, 0, -16 - 3 * i), 5, street[i]), r => r.regenerateIfPlayerFarThen = 50);

            // The pedestrian walks a short path; Optimiser runs it (UpdateC) and puts it to sleep when far.
            GameObject people = Obj("Bystanders", world);
            Add<Optimiser>(people, o => o.player = GameObject.Find("PLAYER").transform);
            GameObject path = Obj("Path", people.transform, new Vector3(-8, 0, 0));
            Obj("P0", path.transform, new Vector3(-8, 0, -2));
            Obj("P1", path.transform, new Vector3(-8, 0, 2));
            GameObject man = Walker("Man", people.transform, new Vector3(-8, 0, 0), "Men");
            Add<ItemInfo>(man, i => { i.scores = 10; i.itemType = ItemType.Man; i.soundOnHit = "hit"; });
            Add<PeopleAI>(man, p =>
            {
                p.path = path.transform; p.agent = Add<NavMeshAgent>(man, a => a.speed = 2); p.soundOnHit = "hit";
                p.manItemType = ItemType.Man; p.explosionPrefab = explosion; p.stateAI = PeopleAI.StateAI.Stay;
            });

            // A passer-by bot (the core's cop prefab, made neutral): wanders between two nodes, never aggroes.
            GameObject bot = Spawn("Prefabs/Cop", world, new Vector3(-8, 0, 8));
            bot.name = "Bot";
            Transform botNodes = Obj("BotNodes", world).transform;
            GameObject[] nodes = { BotNode("BotNode0", botNodes, new Vector3(-8, 0, 6)), BotNode("BotNode1", botNodes, new Vector3(-8, 0, 10)) };
            nodes[0].GetComponent<Waypoint>().possibleNodes = nodes;
            nodes[1].GetComponent<Waypoint>().possibleNodes = nodes;
            ManAI ai = bot.GetComponent<ManAI>();
            ai.curNode = nodes[0]; ai.state = 0; ai.agroDistanse = 0; ai.itsCop = false; ai.typeName = "man";
            ai.health = 100; ai.damage = 5; ai.scoresForKilling = 20; ai.itemType = ItemType.Man;
            Add<ItemInfo>(bot, i => { i.scores = 10; i.itemType = ItemType.Man; });

            GameObject building = Obj("Shop", world, new Vector3(-8, 0, 16), "Destroyable");
            Box(building, new Vector3(4, 6, 4)).center = new Vector3(0, 3, 0);
            Add<MeshRenderer>(building);
            Add<ItemInfo>(building, i => { i.scores = 25; i.itemType = ItemType.Building; i.soundOnHit = "shot"; });
            Add<DestroyableBuild>(building, d => d.buildXYZ = Grid(2, 3, 2, new Vector3(-2, 0, -2)));

            // Parked in reach: a car (its Way is the bot's nodes; it never drives), a cop car and a military car.
            // The moving cars are the traffic's, on the road loop to the north (z 25..55).
            ParkedCar(world, new Vector3(8, 0, 0), botNodes.gameObject, explosion);
            ParkedCop("CopCar", world, new Vector3(8, 0, 10));
            ParkedCop("MilitaryCar", world, new Vector3(8, 0, 22));
        }

        /// <summary>A copy of a prefab placed in the scene under a parent.</summary>
        static GameObject Spawn(string prefab, Transform parent, Vector3 at)
        {
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab), at, Quaternion.identity);
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>The grid of debris cubes a building breaks into (its constructor is private).</summary>
        static CubeManager.Bulidxyz Grid(int x, int y, int z, Vector3 offset)
        {
            var grid = (CubeManager.Bulidxyz)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(CubeManager.Bulidxyz));
            grid.x = x; grid.y = y; grid.z = z; grid.offset = offset;
            return grid;
        }

        /// <summary>A pickup placed in the world ahead of the start: hides when taken, comes back after 240 s.</summary>
        static void ScenePickup(string name, Transform world, float z, string field, int value, string sound)
        {
            AddScores a = Add<AddScores>(Sphere(Obj(name, world, new Vector3(0, 0, z), null, IgnoreRaycast), 1, true).gameObject);
            Set(Set(Set(a, field, value), "setInactiveAfterUse", true), "regenerate", true).soundOnHit = sound;
        }

        /// <summary>A prop the player pushes and scores (tag IsDynamic, no Rigidbody until the first push).</summary>
        static GameObject Prop(string name, Transform world, Vector3 at, int score, ItemType type)
        {
            GameObject go = Obj(name, world, at, "IsDynamic");
            Box(go, Vector3.one, true).center = new Vector3(0, 0.5f, 0);
            Add<ItemInfo>(go, i => { i.scores = score; i.itemType = type; });
            return go;
        }

        /// <summary>A waypoint with its own list of next nodes.</summary>
        static GameObject BotNode(string name, Transform parent, Vector3 at)
        {
            GameObject go = Obj(name, parent, at, "Node", IgnoreRaycast);
            Add<MeshRenderer>(go);
            Add<Waypoint>(go, w => w.manual = true);
            return go;
        }

        /// <summary>A parked car: CarAI on the root, its body (tag Car, scored) and front (tag CarAttack, hurts when moving) below.</summary>
        static void ParkedCar(Transform world, Vector3 at, GameObject way, GameObject explosion)
        {
            GameObject car = Obj("Car", world, at);
            Kinematic(car);
            GameObject body = Obj("Body", car.transform, at, "Car");
            Sphere(body, 2, true).center = new Vector3(0, 0.75f, 0);
            Add<ItemInfo>(body, i => { i.scores = 15; i.itemType = ItemType.Car; i.soundOnHit = "shot"; });
            Sphere(Obj("Front", car.transform, at + new Vector3(0, 0, 2.2f), "CarAttack"), 1, true).center = new Vector3(0, 0.75f, 0);
            Add<CarAI>(car, c => { c.Way = way; c.explosionPrefab = explosion; });
        }

        /// <summary>A parked police or army car from the core's prefab, under a holder (the grab lifts the holder).</summary>
        static void ParkedCop(string prefab, Transform world, Vector3 at)
        {
            Transform holder = Obj(prefab + "Holder", world, at).transform;
            Spawn("Prefabs/" + prefab, holder, at).GetComponent<CopCarAi>().agroDistanse = 0;
        }
    }
}
