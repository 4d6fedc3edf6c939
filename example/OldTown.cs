// "oldTown": the old knock-down demo the suburb's debug GUI leads to. A standing PLAYER; walkers on a
// node square run into it and fall as ragdolls with blood, then respawn; a scripted car runs the
// PLAYER down the same way. Kept out of the suburb: the knock-down replaces whatever is named PLAYER.
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        static void OldTown()
        {
            Transform world = Obj("World").transform;
            Box(Obj("Ground", world), new Vector3(200, 1, 200)).center = new Vector3(0, -0.5f, 0);
            OldPlayer(world);
            Prefab("PLAYER", OldPlayer(null));
            Prefab("PLAYER1", Obj("PLAYER1")).AddComponent<Restart>();
            GameObject blood = Prefab("WhiteBlood", Obj("WhiteBlood"));
            Add<AudioSource>(blood);
            Add<Del>(blood, d => d.deathA = Clip("death"));
            Prefab("Walker", OldWalker(null, Vector3.zero));
            Prefab("Walker1", Obj("Walker1")).AddComponent<Respavn>();
            Vector3[] square = { new Vector3(-6, 0.8f, -6), new Vector3(6, 0.8f, -6), new Vector3(6, 0.8f, 6), new Vector3(-6, 0.8f, 6) };
            for (int i = 0; i < 4; i++) Node("Node" + i, world, square[i], Quaternion.identity, 4, 15);
            OldWalker(world, new Vector3(-4, 0.8f, -4));
            OldWalker(world, new Vector3(4, 0.8f, 4));
            Add<Hide>(Obj("Hide", world));
            GameObject[] car = PathCar("point", world, new Vector3(-12, 0.5f, -6), 24, 18);
            Add<CarDriver>(car[0], d => { d.car1 = car[0]; d.car2 = car[1]; d.speedMove = 0.15f; d.speedRotation = 0.1f; });
            Add<CarHit>(car[0], h => h.deathA = Clip("death"));
            Add<CameraGUI>(Obj("CameraGUI"), g => { g.stats = true; g.nextScene = "menu"; });
        }

        /// <summary>The demo's PLAYER: a body that stands still (its Char_TP only keeps the respawn pose).</summary>
        static GameObject OldPlayer(Transform world)
        {
            GameObject go = Obj("PLAYER", world, new Vector3(0, 0, -6), "Player", IgnoreRaycast);
            Add<CharacterController>(go, c => c.center = Vector3.up);
            Add<AudioSource>(go);
            Add<Char_TP>(go, t => t.enabled = false);
            return go;
        }

        /// <summary>An old-style walker (tag Men) on the node graph that falls when it meets the PLAYER.</summary>
        static GameObject OldWalker(Transform world, Vector3 at)
        {
            GameObject go = Walker("Walker", world, at, "Men");
            Add<AI>(go, a => a.speed = 1.5f);
            Add<CharHit>(go);
            return go;
        }
    }
}
