// "suburbScene", the HUD's part: the bazooka's projectile, the small visual scripts (turning coins,
// cull distances, the FPS counter, gizmo and editor helpers), a crate to shoot and the GUI camera
// that UI.ButtonPick looks through.
using System.Collections.Generic;
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Layer 5 ("UI"): the GUI camera's colliders.</summary>
        public const int UiLayer = 5;

        static void Hud(Transform world, Control control, GameObject cam, GameObject explosion, Transform pools)
        {
            // The bazooka shot: a small trigger capsule flying by its velocity, exploding on the first non-player it touches.
            GameObject shot = Prefab("Prefabs/Projectile", Obj("Projectile"));
            Add<Rigidbody>(shot, r => r.useGravity = false);
            Add<CapsuleCollider>(shot, c => { c.radius = 0.25f; c.height = 0.5f; c.isTrigger = true; });
            Add<ProjectileLogic>(shot, p => p.explosionPrefab = explosion);
            control.projectile = shot;

            // A crate to shoot, off the start's path (turn right to face it), and bazooka ammo on the way.
            GameObject crate = Obj("Crate", world, new Vector3(30, 1.5f, 0), "IsDynamic");
            Box(crate, Vector3.one * 3);
            Add<ItemInfo>(crate, i => { i.scores = 30; i.itemType = ItemType.Box; i.soundOnHit = "hit"; });

            GameObject ammo = Obj("AmmoBox", world, new Vector3(8, 1, -1.5f));
            Sphere(ammo, 1, true);
            Set(Set(Set(Add<AddScores>(ammo), "ammo", 3), "soundOnHit", "ammo"), "setInactiveAfterUse", true);

            // Coins turn: the pooled coin pickup, and a group of coins turned together.
            Add<RotateCoin>(pools.Find("Coin/Coin").gameObject);
            GameObject group = Obj("CoinGroup", world, new Vector3(-30, 1, 30));
            var coins = new List<Transform>();
            for (int i = 0; i < 3; i++)
            {
                GameObject coin = Obj("GroupCoin" + i, group.transform, group.transform.position + new Vector3(3 * i, 0, 0));
                Add<MeshRenderer>(coin);
                Sphere(coin, 1, true);
                Set(Set(Set(Add<AddScores>(coin), "score", 10), "soundOnHit", "coin"), "setInactiveAfterUse", true);
                coins.Add(coin.transform);
            }
            Add<RotateGroup>(group, g => g.objectsToRotate = coins.ToArray());
            Add<OptiClass>(group);
            Add<LevelOptimizer>(world.gameObject);

            // The camera: far layers culled, the FPS counter with its far-clip buttons.
            Add<CullDistances>(cam, c => { c.distances = new float[32]; c.distances[0] = 300; });
            Add<FPS>(cam);

            // Editor helpers: a gizmo on each mission zone point, a waypoint container and its point editor.
            foreach (Transform t in world)
                if (t.name.StartsWith("Zone")) Add<GizmoPoint>(t.gameObject);
            RCCAIWaypointsContainer path = Add<RCCAIWaypointsContainer>(Obj("Waypoints", world));
            for (int i = 0; i < 3; i++) path.waypoints.Add(Obj("Point" + i, path.transform, new Vector3(-60, 0, 20 * i)).transform);
            Add<PointEdit>(Obj("PointEditor", world), p => { p.point = path.waypoints[0].gameObject; p.pointParent = path.gameObject; });

            // The GUI camera below the world, looking at a GUI button collider (UI.ButtonPick).
            GameObject gui = Obj("GUICamera", null, new Vector3(0, -500, 0), null, UiLayer);
            Add<Camera>(gui, c => c.orthographicSize = 5);
            Add<UI>(gui);
            Box(Obj("GuiPause", gui.transform, new Vector3(0, -500, 10), null, UiLayer), new Vector3(2, 2, 1));
        }
    }
}
