// "suburbScene": the player, the camera, the controllers and the HUD. The world objects of each part
// come from the partial hooks at the end, each written in its own file.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Five part hooks, each implemented in its own file. Suburb calls them only at its very
        /// end, once the player, the controllers and the HUD exist. Traffic, for instance, looks up
        /// "PLAYER" by name and reloads "Prefabs/Explosion". Police copies "Prefabs/Cop", which Bot
        /// below creates. A partial void method whose body is never written compiles away, together
        /// with its calls.
        /// </summary>
        static partial void Pickups(Transform world);
        static partial void Traffic(Transform world);
        static partial void People(Transform world);
        static partial void Police(Transform world);
        static partial void Missions(Transform world);

        /// <summary>Layer 2 ("Ignore Raycast"): the player and trigger zones, left out of ground rays.</summary>
        public const int IgnoreRaycast = 2;

        /// <summary>Layer 8: units and pickups. The spawners' ground rays that land on them try again (only layer 0 is ground).</summary>
        public const int Units = 8;

        /// <summary>Every clip name the scripts play through AudioM (its own and the host's inspector values).</summary>
        public static readonly List<string> SoundNames = new List<string> {
            "game_over", "shot", "jump", "event", "pee", "hit", "attack", "coin", "health", "ammo" };

        /// <summary>Per level 0..30: name | description (the goal as TaskController counts it) | zone radius.</summary>
        static readonly string[] MissionTable = {
            "Free play|Free play: smash, stomp, throw and eat whatever you like for coins.|0",
            "Street objects|Smash 10 street objects (fences, bins, lamps, hydrants, lights, umbrellas, deck chairs, flower beds, gravestones).|0",
            "Buildings|Destroy 10 buildings.|0",
            "People|Take down 15 people.|0",
            "Street objects|Smash 60 street objects (the counter shows 5 a piece: 300).|0",
            "Women|Take down 10 women.|0",
            "Animals|Eat 5 animals.|0",
            "Wanted|The police are after you (2 stars): get to the marked place.|15",
            "Street objects|Smash 30 street objects.|0",
            "Clowns|Take down 10 clowns.|0",
            "Police cars|The police are after you: wreck 5 police cars.|0",
            "Godzilla|Defeat a godzilla.|0",
            "Street objects|Smash 100 street objects (the counter shows 5 a piece: 500).|0",
            "Old people|Take down 20 old people.|0",
            "Buildings|Destroy 20 buildings.|0",
            "Street objects|Smash 100 street objects.|0",
            "Wanted|The police are after you (3 stars): get to the marked place.|15",
            "Eat people|Eat 30 people.|0",
            "Street objects|Smash 160 street objects (the counter shows 5 a piece: 800).|0",
            "Animals|Eat 50 animals.|0",
            "Godzillas|Defeat 2 godzillas.|0",
            "Clowns|Take down 30 clowns.|0",
            "Police cars|The police are after you: wreck 10 police cars.|0",
            "Street objects|Smash 150 street objects.|0",
            "Military cars|The army is after you (4 stars): wreck 10 military cars.|0",
            "Buildings|Destroy 50 buildings.|0",
            "People|Take down 100 people.|0",
            "Street objects|Smash 222 street objects.|0",
            "Wanted|Everyone is after you (5 stars): get to the marked place.|15",
            "Hippies|Take down 100 hippies.|0",
            "Godzillas|Defeat 3 godzillas.|0",
        };

        /// <summary>
        /// Builds the whole scene from code in one pass. The order is: the global objects; the
        /// controllers, pools and spawners; the player and its camera; the HUD and its wiring; and
        /// finally Hud and the part hooks. Each later step reads references that an earlier step
        /// created.
        /// </summary>
        static void Suburb()
        {
            // The UI buttons of the HUD need an EventSystem in the scene before they can receive
            // clicks.
            Add<EventSystem>(Obj("EventSystem"));
            Add<GMHZ_Init>(Obj("GMHZ_Init"));
            Transform world = Obj("World").transform;
            // A 2000 x 2000 slab that is 1 high. Its center is lowered by half that height, so the
            // collider spans y = -1 to 0, and the walkable top face lies exactly at y = 0, where
            // every spawn point of the scene is placed.
            Box(Obj("Ground", world), new Vector3(2000, 1, 2000)).center = new Vector3(0, -0.5f, 0);
            // Three sources, each named after the clip it plays, for example "soundDog" plays
            // Clip("soundDog").
            foreach (string s in new[] { "soundKick", "soundDog", "soundManScream" })
                Add<AudioSource>(Obj(s), a => a.clip = Clip(s));
            // The explosion prefab is handed to the cop units, the cars and the player below.
            // Traffic loads it again through the path "Prefabs/Explosion".
            GameObject explosion = Prefab("Prefabs/Explosion", Obj("Explosion"));
            Add<ParticleSystem>(explosion);

            // Controllers first: their Awakes run in this order (CopController before TaskController,
            // MonoPull and BotController before MainConroller).
            CopController cops = Add<CopController>(Obj("CopController"), c =>
            {
                c.copsCar = new List<GameObject>(); c.cops = new List<GameObject>(); c.militaryCar = new List<GameObject>();
                c.military = new List<GameObject>(); c.godzilas = new List<GameObject>();
                c.forStars = new Vector4(50, 150, 300, 600);
                c.forStars5 = 1000;
                // Cops are spawned in a ring between 30 and 60 units around the player. The
                // minimum has to stay below the maximum.
                c.max_spawn_radius = 60;
                c.min_spawn_radius = 30;
                // Clearing bit 2 gives ~(1 << 2) = ~4, a mask in which every layer except Ignore
                // Raycast is set. Spawn rays therefore pass through the player and the trigger
                // zones.
                c.layer_mask = ~(1 << IgnoreRaycast);
                // The array index matches the id passed in: Cop 0, CopCar 1, Military 2,
                // MilitaryCar 3, Godzilla 4. The next two lines depend on index 4 being the
                // Godzilla. CopCar picks its item type from id == 1, so it expects only the ids 1
                // and 3.
                c.prefabs = new[] {
                    Bot("Cop", 0, "police", 30, 10, 5, explosion), CopCar("CopCar", 1, "CarCop", explosion),
                    Bot("Military", 2, "military", 60, 15, 10, explosion), CopCar("MilitaryCar", 3, "CarMil", explosion),
                    Bot("Godzilla", 4, "godzilla", 500, 25, 100, explosion) };
                // Bot sets no itemType, so the Godzilla gets its own type here, together with a
                // scale of four times the size of the other units.
                c.prefabs[4].transform.localScale = Vector3.one * 4;
                c.prefabs[4].GetComponent<ManAI>().itemType = ItemType.Godzila;
            });
            Transform pools = Obj("Pools").transform;
            // MonoPull is placed on the "Pools" object, and every Pool call below adds its holder
            // under that object.
            MonoPull pull = Add<MonoPull>(pools.gameObject);
            GameObject popup = Pool("Popup", pools);
            Add<MeshRenderer>(popup);
            // The popup shows its TextMesh for 1.5 s. It moves at speed 1 and fades over 1 s.
            Add<InGamePopup>(popup, p => { p.text = Add<TextMesh>(popup); p.TTL = 1.5f; p.speed = 1; p.fade_time = 1; });
            // Set returns its target, so calls can be chained. Each pickup stores its amount and
            // its soundOnHit name. "coin", "health" and "ammo" are all in SoundNames, so AudioM
            // has a clip for each of them.
            Set(Set(Pickup("Coin", pools), "score", 10), "soundOnHit", "coin");
            Set(Set(Pickup("Health", pools), "hp", 20), "soundOnHit", "health");
            Set(Set(Pickup("Ammo", pools), "ammo", 1), "soundOnHit", "ammo");
            BotController bots = Add<BotController>(Obj("BotController"), b =>
            {
                // Pickups appear between 20 and 50 units away and are removed beyond 90. The limit
                // is stored squared (90 * 90 = 8100), so it can be compared with a squared
                // distance, which needs no square root.
                b.max_spawn_radius = 50; b.min_spawn_radius = 20; b.destroy_radius_sqr = 90 * 90;
                b.max_objects = 10; b.respawn_cd = 2; b.layer_mask = ~(1 << IgnoreRaycast);
                // These keys must match the names passed to Pickup above, because they name the
                // pool holders under "Pools".
                b.keys = new[] { "Coin", "Health", "Ammo" };
            });
            // The main controller is created after the pool and the spawner, so the setup can hand
            // it both references straight away.
            MainConroller main = Add<MainConroller>(Obj("MainController"), m => { m.pull = pull; m.botController = bots; });
            // The mission zone lies on layer 2, out of the way of ground rays. The next line makes
            // its sphere a trigger, so the player passes through it and entering it can be
            // detected.
            TaskController task = Add<TaskController>(Obj("MissionZone", null, null, null, IgnoreRaycast));
            task.GetComponent<SphereCollider>().isTrigger = true;
            // The three sound names "hit", "attack" and "jump" are all entries of SoundNames.
            Control control = Add<Control>(Obj("Control"), c => { c.soundOnHit = "hit"; c.soundOnAttack = "attack"; c.soundOnJump = "jump"; });
            Add<CubeManager>(Obj("CubeManager"), c =>
            {
                c.liveCube = new List<GameObject>(); c.UnActiveCube = new List<GameObject>(); c.desto = 2;
                // A single cube prefab with a 2 x 2 x 2 box and a Rigidbody is the only entry in
                // cubePref.
                GameObject cube = Prefab("Prefabs/Cube", Obj("Cube"));
                Box(cube, Vector3.one * 2);
                Add<Rigidbody>(cube);
                Add<CubeDest>(cube);
                c.cubePref = new[] { cube };
            });
            Add<AudioM>(Obj("AudioM"), a =>
            {
                // AudioM uses two sources: one on its own object and one on a child named
                // "Source".
                a.sour = Add<AudioSource>(a.gameObject);
                a.source = Add<AudioSource>(Obj("Source", a.transform));
                a.m = Clip("m");
                a.g = Clip("g");
                // ConvertAll keeps the order, so clips[i] is the clip for SoundNames[i]. For
                // example, "coin" has index 7 and "hit" has index 5. Any new sound name must
                // therefore be added to SoundNames, not only to a soundOnHit field.
                a.clips = SoundNames.ConvertAll(Clip).ToArray();
            });
            Add<JoystickTest>(Obj("Joystick"), j => { j.areaJ = new Texture2D(1, 1); j.stickJ = new Texture2D(1, 1); });

            // The player.
            GameObject player = Obj("PLAYER", null, Vector3.zero, "Player", IgnoreRaycast);
            // The player stands at the origin, is tagged Player and lies on layer 2, so spawn and
            // ground rays ignore it. MainConroller receives it here. Traffic later finds it again
            // by the name "PLAYER".
            main.player = player;
            Add<CharacterController>(player, c => c.center = Vector3.up);
            Rigidbody body = Kinematic(player);
            // A trigger sphere of radius 3, centered 1 unit up and 2 units ahead of the player.
            Sphere(player, 3, true).center = new Vector3(0, 1, 2);
            Add<AudioSource>(player);
            Char_TP tp = Add<Char_TP>(player, t =>
            {
                t.walk = Clip("walk"); t.betonWalk = Clip("betonWalk");
                t.gravityForce = 1; t.speedMove = 10; t.speedRotation = 120; t.jumpTime = 1; t.jumpSpeed = 10; t.stepsVolume = 1;
                t.plAnimator = Add<Animator>(player);
            });
            ObjectPhysics phys = Add<ObjectPhysics>(player, o =>
            {
                o.deathA = Clip("death");
                // Hand and mouth are empty points 3 units up. The hand sits 2 units in front of
                // the player and the mouth 1 unit in front.
                o.Heand = Obj("Hand", player.transform, new Vector3(0, 3, 2));
                o.mouth = Obj("Mouth", player.transform, new Vector3(0, 3, 1));
                o.npcCollderList = new List<GameObject>(); o.carCollderList = new List<GameObject>(); o.toDel = new List<GameObject>();
                o.explosionPrefab = explosion;
            });
            // RandomMovement is added in a disabled state, so it does not move the player until it
            // is enabled.
            Add<RandomMovement>(player, r => r.enabled = false);
            // A separate child hit box on layer 2, 1.5 x 2 x 1.5 and raised by 1. Its
            // PlayerCollider is given the player's Rigidbody, its ObjectPhysics and the death
            // clip.
            GameObject hitBox = Obj("Body", player.transform, null, null, IgnoreRaycast);
            Box(hitBox, new Vector3(1.5f, 2, 1.5f), true).center = Vector3.up;
            Add<PlayerCollider>(hitBox, p => { p.explosionPrefab = explosion; p.playerTransform = player.transform; p.PlayerRB = body; p.objphys = phys; p.deathA = Clip("death"); });
            // A marker that floats 100 units above the player.
            Add<SpriteRenderer>(Obj("Marker", player.transform, new Vector3(0, 100, 0))).gameObject.AddComponent<iAmYourMarck>();
            GameObject weapon = Obj("BazookaWeapon", player.transform, new Vector3(0.5f, 2.5f, 1));
            GameObject peeParticles = Obj("PeeParticles", player.transform);
            Add<ParticleSystem>(peeParticles);
            // The pee particles start switched off. Only the Pee zone receives a reference to
            // them.
            peeParticles.SetActive(false);
            // A pointer 4 units above the player. It becomes the TaskController's arrow further
            // down.
            Transform arrow = Obj("Arrow", player.transform, new Vector3(0, 4, 0)).transform;

            // The camera rig follows the player; the camera looks from behind.
            MainCam rig = Add<MainCam>(Obj("CameraRig"), m => m.target = player);
            // The camera is a child of the rig at a local offset of (0, 6, -12), which is 6 up and
            // 12 behind. It carries the MainCamera tag. The rig follows the player.
            GameObject cam = Obj("MainCamera", rig.transform, new Vector3(0, 6, -12), "MainCamera");
            Add<Camera>(cam);
            Add<MotionBlur>(cam, b => b.enabled = false);
            Add<PlayerDizzyEffect>(Obj("Dizzy"), d => { d.mainCamera = cam; d.player = player; });

            // A pee zone at (40, 0, 40) with a 6 x 4 x 6 trigger box, on layer 2 like the other
            // triggers.
            Pee pee = Add<Pee>(Obj("PeeZone", world, new Vector3(40, 0, 40), null, IgnoreRaycast), p => p.peeParticles = peeParticles);
            Box(pee.gameObject, new Vector3(6, 4, 6), true);

            // The HUD.
            Transform hud = Add<Canvas>(Ui("HUD", null)).transform;
            // Color.black is opaque, with an alpha of 1. The ScreenFader therefore opens the scene
            // on black and clears it over 1 / fadeSpeed seconds.
            Image fader = Img("Fader", hud);
            fader.color = Color.black;
            control.screenFader = Add<ScreenFader>(fader.gameObject, f => f.image = fader);
            control.char_TP = tp;
            control.Butt = Clip("Butt");
            control.Toot = Clip("Toot");
            control.coinsText = Label("Coins", hud);
            control.ammoText = Label("Ammo", hud);
            control.LevelUp = Ui("LevelUp", hud, false);
            control.LevelUpText = Label("LevelUpText", control.LevelUp.transform);
            Indicator health = Add<Indicator>(Ui("Health", hud), i => i.fill = Img("Fill", i.transform));
            Set(control, "healthIndicator", health);
            control.bazooka = weapon;
            // The bazooka is built here but starts hidden, and so does its button on the next
            // line.
            weapon.SetActive(false);
            control.bazookaButton = Btn("Bazooka", hud, control.FireBazooka, false).gameObject;
            Btn("Attack", hud, phys.HitEnemy);
            Btn("Stomp", hud, phys.HitDown);
            Btn("Grab", hud, phys.HitEnemyZah);
            Button eat = Btn("Eat", hud, phys.EatEnemy);
            // AttackButton is placed on the canvas and receives the Eat button as but2.
            Add<AttackButton>(hud.gameObject, a => a.but2 = eat.gameObject);
            Btn("Jump", hud, control.PlayerJump);
            pee.peeButton = Btn("Pee", hud, pee.PlayerPee, false).gameObject;
            GameObject pauseMenu = Ui("PauseMenu", hud, false);
            // UnityEvent listeners run in the order they were added. Pause therefore calls
            // Control.SetPause(true) first, then main.Pause, and only then shows the menu. Resume
            // undoes the same steps in the same order. Resume sits inside the pause menu, so it
            // can only be clicked while the menu is shown.
            Button pause = Btn("Pause", hud, () => control.SetPause(true));
            pause.onClick.AddListener(main.Pause);
            pause.onClick.AddListener(() => pauseMenu.SetActive(true));
            Button resume = Btn("Resume", pauseMenu.transform, () => control.SetPause(false));
            resume.onClick.AddListener(main.Play);
            resume.onClick.AddListener(() => pauseMenu.SetActive(false));

            GameObject[] stars = new GameObject[5];
            // Five star images, "Star1" to "Star5", all hidden, given to CopController as its star
            // array.
            for (int i = 0; i < 5; i++) stars[i] = Img("Star" + (i + 1), hud).gameObject;
            foreach (GameObject s in stars) s.SetActive(false);
            cops.star = stars;

            task.textManager = Add<TextManager>(Ui("MissionText", hud), t => t.text = Add<Text>(t.gameObject));
            task.progressText = Label("Progress", hud);
            Add<MissionProgText>(Ui("MissionProg", hud), m => { m.text1 = Label("Count", m.transform); m.mission = Label("Name", m.transform); });
            Add<DebugTextlvl>(Ui("LevelNumber", hud), d => d.text = Add<Text>(d.gameObject));
            task.arrow = arrow;
            // Every mission array has one slot per level, 31 in all, so an index is always a level
            // number from 0 to 30.
            task.positions = new Transform[MissionTable.Length];
            task.radiuses = new float[MissionTable.Length];
            task.rewards = new int[MissionTable.Length];
            task.special_names = new string[MissionTable.Length];
            task.descriptions = new string[MissionTable.Length];
            for (int i = 0; i < MissionTable.Length; i++)
            {
                // Each row splits into exactly three fields: name, description and radius. A '|'
                // inside a description would shift the fields.
                string[] m = MissionTable[i].Split('|');
                task.special_names[i] = m[0];
                task.descriptions[i] = m[1];
                task.radiuses[i] = float.Parse(m[2]);
                // The reward grows with the level: level 0 gives 100, level 7 gives 450, and level
                // 30 gives 1600.
                task.rewards[i] = 100 + 50 * i;
                // Only the three "Wanted" rows have a radius, 15, at levels 7, 16 and 28. Level 7,
                // for example, gets "Zone7" at (60 + 35, 0, 80 - 42) = (95, 0, 38). In every other
                // row, positions[i] stays null.
                if (task.radiuses[i] > 0)
                    task.positions[i] = Obj("Zone" + i, world, new Vector3(60 + 5 * i, 0, 80 - 6 * i)).transform;
            }

            WinScreen win = Add<WinScreen>(Ui("WinScreen", hud), w => { w.money = Label("Money", w.transform); w.anim = Add<Animator>(w.gameObject); });
            Btn("NextLevel", win.transform, main.NextLevel);
            Btn("Restart", win.transform, main.Restart);
            Btn("Menu", win.transform, main.Menu);
            // The win screen, with its three buttons, starts hidden. MainConroller and
            // TaskController each hold a reference to it.
            win.gameObject.SetActive(false);
            main.taskController = task;
            main.winMenu = win;
            task.win_screen = win;
            // Two lose panels are built the same way. Only the first is given to TaskController as
            // its lose_screen.
            control.LoseMenu = LoseMenu("LoseMenu", "", hud, main);
            control.LoseMenu2 = LoseMenu("LoseMenu2", "2", hud, main);
            task.lose_screen = control.LoseMenu;

            // Both buttons get a null action, so they trigger nothing by themselves. They serve
            // only as targets the tutorial points at.
            GameObject whale = Btn("WhaleMenu", hud, null).gameObject;
            GameObject upgrades = Btn("Upgrades", hud, null).gameObject;
            GameObject tutorial = Ui("Tutorial", hud);
            Add<TutorialController>(tutorial, t =>
            {
                t.window = (RectTransform)Ui("Window", tutorial.transform).transform;
                t.popup = (RectTransform)Ui("Popup", t.window).transform;
                t.message = Label("Message", t.popup);
                t.arrow = (RectTransform)Img("TutorialArrow", tutorial.transform).transform;
                t.clicker = Btn("Clicker", tutorial.transform, null);
                t.whale_menu = (RectTransform)whale.transform;
                t.upgrages = (RectTransform)upgrades.transform;
                // Slot 0 stays (0, 0, 0). Slots 1 to 16 step by (40, 20) from (-300, -200), with z
                // cycling through 90, 180, 270 and 0. For example, i = 1 gives (-260, -180, 90)
                // and i = 16 gives (340, 120, 0).
                t.arrow_values = new Vector3[17];
                for (int i = 1; i < 17; i++) t.arrow_values[i] = new Vector3(-300 + 40 * i, -200 + 20 * i, 90 * (i % 4));
                t.popup_positions = new[] { new Vector2(0, 150), new Vector2(0, -150) };
                t.icons = new GameObject[0];
            });
            tutorial.SetActive(false);
            control.tutorial = tutorial;

            // Hud and the part hooks come last, so everything created above already exists when
            // they look it up.
            Hud(world, control, cam, explosion, pools);
            Pickups(world);
            Traffic(world);
            People(world);
            Police(world);
            Missions(world);
        }

        /// <summary>
        /// A hidden panel with Retry and ToMenu buttons wired to main. The suffix keeps the two
        /// menus' button names apart, for example "Retry2".
        /// </summary>
        static GameObject LoseMenu(string name, string suffix, Transform hud, MainConroller main)
        {
            GameObject menu = Ui(name, hud);
            Btn("Retry" + suffix, menu.transform, main.Restart);
            Btn("ToMenu" + suffix, menu.transform, main.Menu);
            menu.SetActive(false);
            return menu;
        }

        /// <summary>A pool of MonoPull: a child named by its key holding the inactive template.</summary>
        static GameObject Pool(string key, Transform pools)
        {
            // A pool is made of two objects with the same name: a holder under Pools and, inside
            // it, the inactive template. For "Coin" this gives Pools/Coin/Coin.
            GameObject template = Obj(key, Obj(key, pools).transform);
            template.SetActive(false);
            return template;
        }

        /// <summary>A pooled pickup that BotController spawns.</summary>
        static AddScores Pickup(string key, Transform pools)
        {
            // Pickups lie on layer 8, so a spawner ray that lands on one tries again. Each pickup
            // has a trigger sphere of radius 1 and is switched off once used.
            GameObject go = Pool(key, pools);
            go.layer = Units;
            Sphere(go, 1, true);
            return Set(Add<AddScores>(go), "setInactiveAfterUse", true);
        }

        /// <summary>A police or army unit on foot (ManAI, tag Bot) as a prefab: it chases the player.</summary>
        static GameObject Bot(string name, int id, string type, int health, int damage, int score, GameObject explosion)
        {
            // Units on foot are tagged Bot and placed on layer 8. Their agent moves at 4.5, and a
            // health bar floats 2.5 units above them.
            GameObject go = Obj(name, null, null, "Bot", Units);
            Add<CapsuleCollider>(go, c => c.center = Vector3.up);
            Kinematic(go);
            Add<NavMeshAgent>(go, a => a.speed = 4.5f);
            GameObject bar = Obj("HealthBar", go.transform, new Vector3(0, 2.5f, 0));
            HealthIndicator indicator = Add<HealthIndicator>(bar, h =>
            {
                h.sr_back = Add<SpriteRenderer>(Obj("Back", bar.transform));
                h.sr_fill = Add<SpriteRenderer>(Obj("Fill", bar.transform));
                h.anim_time = 0.5f;
            });
            Add<ManAI>(go, m =>
            {
                // A prefab unit starts in state 2 with an aggro distance of 100 and itsCop set.
                // StreetBot in Police copies "Prefabs/Cop" and overwrites these values: state 0,
                // distance 15, itsCop false.
                m.anim = Add<Animator>(go); m.indicator = indicator; m.state = 2; m.agroDistanse = 100;
                m.id = id; m.typeName = type; m.itsCop = true; m.health = health; m.damage = damage;
                m.scoresForKilling = score; m.explosionPrefab = explosion;
            });
            return Prefab("Prefabs/" + name, go);
        }

        /// <summary>A police or army car (CopCarAi, tag Car) as a prefab; its bumper carries the tag that hurts the player.</summary>
        static GameObject CopCar(string name, int id, string bumperTag, GameObject explosion)
        {
            GameObject go = Obj(name, null, null, "Car", Units);
            // A 2 x 1.5 x 4 box raised by 0.75, so its bottom sits at ground level.
            Box(go, new Vector3(2, 1.5f, 4)).center = new Vector3(0, 0.75f, 0);
            Kinematic(go);
            Add<NavMeshAgent>(go, a => a.speed = 12);
            Add<Animator>(go);
            Add<ItemInfo>(go, i => { i.scores = 50; i.itemType = id == 1 ? ItemType.CopCar : ItemType.MillitariCar; });
            // The bumper trigger is slightly larger than the body (2.2 x 1.5 x 4.4) and carries
            // the tag passed in, CarCop or CarMil.
            Box(Obj("Bumper", go.transform, null, bumperTag, Units), new Vector3(2.2f, 1.5f, 4.4f), true).center = new Vector3(0, 0.75f, 0);
            // The kill score of 50 matches the score in the car's ItemInfo.
            Add<CopCarAi>(go, c => { c.id = id; c.explosionPrefab = explosion; c.scoreForKill = 50; });
            return Prefab("Prefabs/" + name, go);
        }
    }
}
