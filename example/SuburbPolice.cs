// "suburbScene", the police's part: bots of the street (ManAI) walking a loop of waypoints west of the start.
// The spawned police, the pools and the spawner are the core's (SuburbScene.cs).
using UnityEngine;
using UnityEngine.AI;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Police(Transform world)
        {
            GameObject[] loop = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                loop[i] = Obj("BotNode" + i, world, new Vector3(-30 + 16 * (i % 2), 0, 20 + 16 * (i / 2)), "Node");
                Add<MeshRenderer>(loop[i]);
            }
            for (int i = 0; i < 4; i++)
                Add<Waypoint>(loop[i], w => { w.manual = true; w.noCollisions = true; w.possibleNodes = new[] { loop[(i + 1) % 4], loop[(i + 3) % 4] }; });

            StreetBot("Hooligan", world, loop[0], "man", ItemType.Hippy, 0);
            StreetBot("Dog", world, loop[3], "dog", ItemType.Dog, 3);
        }

        /// <summary>A bot of the street, placed as a copy of the cop prefab: wanders the waypoints, chases and attacks when near; with headButted over 2 it flees instead.</summary>
        static void StreetBot(string name, Transform world, GameObject node, string type, ItemType item, int headButted)
        {
            GameObject go = Spawn("Prefabs/Cop", world, node.transform.position);
            go.name = name;
            ManAI ai = go.GetComponent<ManAI>();
            ai.state = 0; ai.agroDistanse = 15; ai.itsCop = false; ai.id = 9; ai.typeName = type; ai.curNode = node;
            ai.itemType = item; ai.headButted = headButted; ai.health = 40; ai.damage = 5; ai.scoresForKilling = 7;
            go.GetComponent<NavMeshAgent>().speed = 2;
        }
    }
}
