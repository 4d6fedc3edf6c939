/*
 * Tests of the wanted-star system and the street bots in level 1. They drive CopController through
 * aggroLvl and its forStars thresholds and watch what it spawns. RunWatchingSpawns steps 50 times
 * per second asked for. It records every star count seen into shown, and the time and player
 * distance of every newly listed unit into spawned, requiring each unit to stand on the ground.
 * Gaps turns those times into spawn intervals per prefab. Other tests grab, throw, eat and kill
 * cops, cop cars and bots, and check the pooled pickups and popups.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Game.Tests
{
    public class PoliceTests
    {
        static CopController Cops => CopController.Instance;
        static Transform Player => MainConroller.Instance.player.transform;
        /// <summary>
        /// Counts the star icons that are currently active.
        /// </summary>
        static int Stars => Cops.star.Count(s => s.activeSelf);
        static ManAI Bot(string name) => GameObject.Find("World/" + name).GetComponent<ManAI>();
        /// <summary>
        /// Builds a new array over the five live unit lists on each call, so units added to or
        /// removed from a list show at once.
        /// </summary>
        static List<GameObject>[] Lists => new[] { Cops.cops, Cops.copsCar, Cops.military, Cops.militaryCar, Cops.godzilas };
        /// <summary>
        /// Holds each unit once, from its first sighting. xUnit makes a new instance per test, so
        /// this and shown start empty in every test.
        /// </summary>
        readonly Dictionary<GameObject, (float time, float dist)> spawned = new Dictionary<GameObject, (float, float)>();
        readonly HashSet<int> shown = new HashSet<int>();

        /// <summary>
        /// Health and its maximum are raised so that the spawned forces and bots cannot end the run
        /// during long waits.
        /// </summary>
        static void Level1Unhurt()
        {
            Play.Level(1);
            PlayerData.maxHealth = 100000;
            Control.Health = 100000;
        }

        /// <summary>Runs frames; records the star counts shown and each unit the spawner adds: when, and how far from the player; each stands on the ground.</summary>
        void RunWatchingSpawns(float seconds)
        {
            // Takes seconds * 50 steps, so RunWatchingSpawns(1.5f) takes 75 steps.
            for (int f = 0; f < seconds * 50; f++)
            {
                EngineLoop.Step();
                shown.Add(Stars);
                // ToList takes a snapshot of the units not yet seen before spawned is written to.
                foreach (GameObject u in Lists.SelectMany(l => l).Where(u => !spawned.ContainsKey(u)).ToList())
                {
                    // Checked to 3 decimal places: every spawned unit must land at y 0, the ground
                    // used here.
                    Assert.Equal(0f, u.transform.position.y, 3);
                    // Time and distance are taken at the first step the unit appears in a list.
                    spawned[u] = (Time.time, Vector3.Distance(u.transform.position, Player.position));
                }
            }
        }

        float[] Gaps(string prefab)
        {
            // Sorts the spawn times of one prefab's clones. Skip(1) with Select's index then pairs
            // each time with the one before it.
            float[] t = spawned.Where(p => p.Key.name == prefab + "(Clone)").Select(p => p.Value.time).OrderBy(x => x).ToArray();
            // Rounding to 0.1 s absorbs step jitter, so times of 2.02 and 12.04 give a gap of 10.
            return t.Skip(1).Select((x, i) => (float)System.Math.Round(x - t[i], 1)).ToArray();
        }

        [Fact]
        public void FiveStarsPulseThenStayAndEveryForceSpawnsOnTheGroundAroundThePlayer()
        {
            Level1Unhurt();
            Player.position = new Vector3(-500, 0, -500);  // open ground, away from the world's buildings
            // The level is set one above the five-star threshold.
            Cops.aggroLvl = Cops.forStars5 + 1;
            // The first 1.5 s are dropped from shown. In the 5 s after, only 0 and 5 may appear,
            // so the icons blink all on and all off. After 2 s more they stay at five.
            RunWatchingSpawns(1.5f);
            shown.Clear();
            RunWatchingSpawns(5);
            Assert.Equal(new HashSet<int> { 0, 5 }, shown);
            RunWatchingSpawns(2);
            Assert.Equal(5, Stars);

            RunWatchingSpawns(14);
            // After 14 s more, each of the five unit lists holds at least one unit.
            Assert.All(Lists, l => Assert.NotEmpty(l));
            Assert.All(spawned.Values, s => Assert.InRange(s.dist, 29f, 61f));   // 30..60; the player may be pushed in that frame
            // Five distinct clone names show that each force came from its own prefab.
            Assert.Equal(5, spawned.Keys.Select(u => u.name).Distinct().Count());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void StarCountsFollowTheThresholdsAndSetTheCoolDowns()
        {
            Level1Unhurt();
            // One below the first threshold, 12 s must spawn nothing and show no star.
            Cops.aggroLvl = Cops.forStars.x - 1;
            RunWatchingSpawns(12);
            Assert.Empty(spawned);
            Assert.Equal(0, Stars);

            Cops.aggroLvl = Cops.forStars.y;           // on a threshold: 2 stars, cops and cars every 10 s
            RunWatchingSpawns(12);
            Assert.Equal(2, Stars);
            // Two spawns in 12 s, 10 s apart, for both cops and cars.
            Assert.Equal(new[] { 10f }, Gaps("Cop"));
            Assert.Equal(new[] { 10f }, Gaps("CopCar"));
            Assert.Empty(Cops.military);

            // Both cars out: one eaten leaves its list, so another can come; the other units stay put.
            CopCarAi car = Cops.copsCar[0].GetComponent<CopCarAi>();
            car.isOn = false;                            // stopped on open ground, so the player stands beside it unhurt
            car.transform.position = new Vector3(-500, 0, -500);
            Player.position = car.transform.position + Vector3.back * 3.5f;
            Player.GetComponent<ObjectPhysics>().carCollderList.Clear();  // a wreck sends no trigger exit
            // One step lets the player's contact with the car register before the tap.
            EngineLoop.Step();
            // Every other unit's position is saved before eating, to check that the bite moves no
            // other unit.
            var others = Lists.SelectMany(l => l).Where(u => u != car.gameObject).ToDictionary(u => u, u => u.transform.position);
            Play.Tap("Eat");
            Assert.All(others, u => Assert.True(Vector3.Distance(u.Key.transform.position, u.Value) < 1, u.Key.name + " moved"));
            // 40 frames after the bite the car is inactive and gone from copsCar, so the spawner
            // may add another.
            EngineLoop.Run(40);
            Assert.False(car.gameObject.activeSelf);
            Assert.DoesNotContain(car.gameObject, Cops.copsCar);

            Cops.aggroLvl = Cops.forStars.z;           // 3 stars: the army on foot too, every 7 s
            RunWatchingSpawns(8);
            Assert.Equal(3, Stars);
            // The cop gaps become [10, 7]: under 3 stars the third cop followed the second 7 s
            // later.
            Assert.Equal(new[] { 10f, 7f }, Gaps("Cop"));
            Assert.NotEmpty(Cops.military);
            Assert.Empty(Cops.militaryCar);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FallingStarsTurnTheirIconsOffAndStopTheirForces()
        {
            Level1Unhurt();
            Player.position = new Vector3(-500, 0, -500);
            Cops.aggroLvl = Cops.forStars.z;           // 3 stars
            RunWatchingSpawns(8);
            // t marks the drop to one star. Every spawn after it must be a Cop clone.
            float t = Time.time;
            Cops.aggroLvl = Cops.forStars.x;           // down to 1: cops only
            RunWatchingSpawns(14);
            Assert.Equal(1, Stars);
            Assert.All(spawned.Where(p => p.Value.time > t), p => Assert.Equal("Cop(Clone)", p.Key.name));
            Cops.aggroLvl = 0;                         // down to none
            RunWatchingSpawns(7);
            Assert.Equal(0, Stars);
            // After 7 s with no stars, a further 11 s must add nothing to spawned.
            int n = spawned.Count;
            RunWatchingSpawns(11);
            Assert.Equal(n, spawned.Count);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void WithoutGroundUnderTheRaysOrAPrefabTheSpawnersSkipQuietly()
        {
            Level1Unhurt();
            Cops.prefabs = Cops.prefabs.Take(1).ToArray();  // no car prefab: cars are skipped
            Cops.aggroLvl = Cops.forStars.y;
            RunWatchingSpawns(12);
            Assert.NotEmpty(Cops.cops);
            Assert.Empty(Cops.copsCar);

            Cops.layer_mask = 1 << Example.Scenes.Units;    // the ground left out of the mask
            BotController bots = MainConroller.Instance.botController;
            // The bot controller gets the same mask, so pickup spawning loses its ground too.
            bots.layer_mask = Cops.layer_mask;
            // The counts taken before the 12 s run must be unchanged after it: with no ground,
            // spawns are skipped and no error is logged.
            int cops = Cops.cops.Count, pickups = ActivePickups().Count;
            RunWatchingSpawns(12);
            Assert.Equal(cops, Cops.cops.Count);
            Assert.Equal(pickups, ActivePickups().Count);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void CopCarsChaseAndExplodeWhenTheyHitOrAreThrown()
        {
            Level1Unhurt();
            Player.position = new Vector3(7, 0, 6);      // beside the parked police car: grabbed, then thrown
            CopCarAi thrown = Play.Find<CopCarAi>("World/CopCarHolder/CopCar(Clone)");
            // The parked car is added to copsCar by hand, so that its removal after the blast can
            // be checked.
            Cops.copsCar.Add(thrown.gameObject);
            EngineLoop.Step();
            Play.Tap("Grab");
            EngineLoop.Run(50);
            Play.Tap("Attack");
            // Steps up to 100 frames, stopping as soon as the thrown car is no longer on fire.
            for (int f = 0; f < 100 && thrown.onFire; f++) EngineLoop.Step();
            Assert.False(thrown.onFire);                 // it bursts on the first thing it meets, out of the player's reach
            // The failure message reports where the car burst.
            Assert.True(Vector3.Distance(thrown.transform.position, Player.position) > 8, "burst at " + thrown.transform.position);
            EngineLoop.Run(200);
            Assert.False(thrown.gameObject.activeSelf);
            Assert.DoesNotContain(thrown.gameObject, Cops.copsCar);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));

            Cops.aggroLvl = Cops.forStars.y;
            RunWatchingSpawns(12);
            CopCarAi car = Cops.copsCar[0].GetComponent<CopCarAi>();
            // After 12 s of spawning and 120 more frames, the chase car must be in state 1 with
            // its target within 5 units of the player.
            EngineLoop.Run(120);
            Assert.Equal(1, car.state);
            Assert.True(Vector3.Distance(car.target, Player.position) < 5);
            float before = Vector3.Distance(car.transform.position, Player.position);
            EngineLoop.Run(30);
            // Either the car closed in over 30 frames or it had already been switched off.
            Assert.True(Vector3.Distance(car.transform.position, Player.position) < before || !car.isOn);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void StreetBotsWanderChaseAttackAndTheHeadbuttedOneFlees()
        {
            Level1Unhurt();
            ManAI man = Bot("Hooligan"), dog = Bot("Dog");
            int legs = 0;
            // 1500 steps count the changes of curNode. At least three prove the bot walks its node
            // graph, and its state must still be 0.
            for (int f = 0; f < 1500; f++) { GameObject was = man.curNode; EngineLoop.Step(); if (man.curNode != was) legs++; }
            Assert.True(legs >= 3, "the bot walked " + legs + " legs");
            Assert.Equal(0, man.state);

            // Six units from the player, the bot must be in state 2 or 3 within 250 frames and
            // must have lowered the player's health.
            Player.position = man.transform.position + Vector3.right * 6;
            int health = Control.Health;
            EngineLoop.Run(250);
            Assert.Contains(man.state, new[] { 2, 3 });
            Assert.True(Control.Health < health, "the bot never hit");

            // The dog, six units from the player, must end in state 1 with soundDog as its last
            // played clip.
            Player.position = dog.transform.position + Vector3.right * 6;
            EngineLoop.Run(130);
            Assert.Equal(1, dog.state);
            Assert.Equal("soundDog", Play.Find<AudioSource>("soundDog").played.Last().name);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FarBotsSleepAndWakeWhenThePlayerComesBack()
        {
            Level1Unhurt();
            ManAI man = Bot("Hooligan");
            // 210 frames 200 units away put the bot to sleep. For 100 more frames it must not
            // move, and its NavMeshAgent must report stopped.
            Player.position = new Vector3(200, 0, 0);
            EngineLoop.Run(210);
            Vector3 at = man.transform.position;
            EngineLoop.Run(100);
            Assert.Equal(at, man.transform.position);
            Assert.True(man.GetComponent<NavMeshAgent>().isStopped);

            // Coming within 40 units wakes it: the agent restarts and the bot moves within 40
            // frames.
            Player.position = at + Vector3.right * 40;
            EngineLoop.Run(40);
            Assert.False(man.GetComponent<NavMeshAgent>().isStopped);
            Assert.NotEqual(at, man.transform.position);
        }

        [Fact]
        public void AKilledCopLeavesItsListCountsAndComesBackAfter240Seconds()
        {
            Level1Unhurt();
            Cops.aggroLvl = Cops.forStars.x;
            RunWatchingSpawns(12);
            ManAI cop = Cops.cops[0].GetComponent<ManAI>();
            int men = MainConroller.Instance.taskController.CurrentMan;
            // Zero health takes effect within one step: the cop leaves Cops.cops and CurrentMan
            // rises by one.
            cop.healthCurrent = 0;
            EngineLoop.Step();
            Assert.DoesNotContain(cop.gameObject, Cops.cops);
            Assert.Equal(men + 1, MainConroller.Instance.taskController.CurrentMan);
            // 160 frames make 3.2 s. With the step before and the 237 one-second frames after,
            // just over 240 s pass since the kill.
            EngineLoop.Run(160);
            Assert.False(cop.gameObject.activeSelf);
            EngineLoop.Run(237, 1f);                      // the rest of the 240 s in one-second frames
            Assert.True(cop.gameObject.activeSelf);
            // The cop returns at full health and switched on.
            Assert.Equal(cop.health, cop.healthCurrent);
            Assert.True(cop.isOn);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AThrownBotExplodesOnLandingOnlyWhenItHasNoHealthLeft()
        {
            Level1Unhurt();
            ManAI man = Bot("Hooligan"), dog = Bot("Dog");
            int men = MainConroller.Instance.taskController.CurrentMan;
            // Shvashen followed by Kinuli puts each bot through the grabbed and then the thrown
            // state.
            dog.Shvashen(); dog.Kinuli();               // grabbed, then thrown
            man.Shvashen(); man.Kinuli();
            man.healthCurrent = -5;
            man.transform.position = GameObject.Find("World/CopCarHolder").transform.position;  // lands on body and bumper at once
            EngineLoop.Step();
            EngineLoop.Step();
            // Unity's == null is true for a destroyed object, so this checks that the bot was
            // destroyed within two steps.
            Assert.True(man == null, "the bot with no health is still there");
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.Equal(men + 1, MainConroller.Instance.taskController.CurrentMan);
            // The dog still had its health, so it landed without catching fire and stays on and
            // active.
            Assert.False(dog.onFire);
            Assert.True(dog.isOn && dog.gameObject.activeSelf);

            Player.position = dog.transform.position + Vector3.back * 2;   // the one that lived can be hit again
            // Identity rotation faces +z, toward the dog 2 units ahead, so Attack can reach it.
            Player.rotation = Quaternion.identity;
            EngineLoop.Step();
            Play.Tap("Attack");
            Assert.True(dog.healthCurrent < dog.health, "the landed bot was not hit");
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AnEatenBotCountsOnceAsAnAnimalOrAHuman()
        {
            Level1Unhurt();
            var items = new List<ItemType>();
            MainConroller.Instance.taskController.ItemIncremented += items.Add;
            // Each bot is approached from 2 units behind along z with the player facing it. It is
            // then eaten and given 60 frames.
            foreach (ManAI bot in new[] { Bot("Dog"), Bot("Hooligan") })
            {
                Player.position = bot.transform.position + Vector3.back * 2;
                Player.rotation = Quaternion.identity;
                EngineLoop.Step();
                Play.Tap("Eat");
                EngineLoop.Run(60);                     // the next bite after a second
                Assert.False(bot.gameObject.activeSelf && bot.healthCurrent > 0, bot.name + " was not eaten");
            }
            // Keeping only the two eat items and expecting exactly one of each, in order, catches
            // a bot counted twice or counted as the wrong kind.
            Assert.Equal(new[] { ItemType.EatAnimal, ItemType.EatHumen }, items.Where(i => i == ItemType.EatAnimal || i == ItemType.EatHumen));
            Assert.Empty(EngineLoop.Errors);
        }

        /// <summary>
        /// GetComponentsInChildren leaves out inactive children by default, so only pickups out in
        /// the world are counted.
        /// </summary>
        static List<GameObject> ActivePickups() =>
            GameObject.Find("Pools").GetComponentsInChildren<AddScores>().Select(a => a.gameObject).ToList();

        [Fact]
        public void PickupsSpawnInARingUpToTheLimitAndGoBackWhenFarThePoolsGrowing()
        {
            Level1Unhurt();
            Player.position = new Vector3(-500, 0, -500);  // open ground, away from the world's buildings
            // In 1250 steps, 25 s, the ring fills to 10 pickups, all 20 to 50 units from the
            // player and on the ground.
            EngineLoop.Run(25 * 50);
            List<GameObject> near = ActivePickups();
            Assert.Equal(10, near.Count);
            Assert.All(near, p => Assert.InRange(Vector3.Distance(p.transform.position, Player.position), 20f, 50.01f));
            Assert.All(near, p => Assert.Equal(0f, p.transform.position.y, 3));
            // Stepping onto three pickups takes them and leaves 7. 30 s later the spawner has
            // refilled to 10.
            foreach (GameObject p in near.Take(3)) { Player.position = p.transform.position; EngineLoop.Step(); }
            Assert.Equal(7, ActivePickups().Count);
            Player.position = new Vector3(-500, 0, -500);
            EngineLoop.Run(30 * 50);
            Assert.Equal(10, ActivePickups().Count);            // the taken ones left their slots

            // After moving far across the map, 12 s later between 4 and 7 pickups are out, all
            // within the ring around the new spot.
            Player.position = new Vector3(500, 0, 500);
            EngineLoop.Run(12 * 50);
            List<GameObject> now = ActivePickups();        // the far ones went back; some came out again here
            Assert.InRange(now.Count, 4, 7);
            Assert.All(now, p => Assert.InRange(Vector3.Distance(p.transform.position, Player.position), 20f, 50.01f));
            // For each pool but Popup, one child is left out of its count, and the rest are
            // summed.
            int pooled = GameObject.Find("Pools").transform.Cast<Transform>().Where(t => t.name != "Popup").Sum(t => t.childCount - 1);
            Assert.InRange(pooled, 10, 15);                   // grown on empty pops, returned ones reused (16 pops)

            // Destroying a pickup, instead of taking it, must not stop the spawner refilling to 10
            // within 25 s.
            GameObject.Destroy(now[0]);                       // one destroyed: the rest stay counted, up to the limit
            EngineLoop.Run(25 * 50);
            Assert.Equal(10, ActivePickups().Count);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PopupsFloatFadeAndReturnToTheirPool()
        {
            Level1Unhurt();
            Transform pool = GameObject.Find("Pools/Popup").transform;
            int size = pool.childCount;
            // The pool grows by two, so both popups come from new children, and the first new
            // child carries +5.
            MainConroller.Instance.PopupMessage("+5", Player, Vector3.up * 3, Color.yellow);
            MainConroller.Instance.PopupMessage("Killed", Player, Vector3.up * 2, Color.red);
            InGamePopup popup = pool.GetChild(size).GetComponent<InGamePopup>();
            Assert.Equal(size + 2, pool.childCount);
            Assert.Equal("+5", popup.text.text);
            float y = popup.transform.position.y;
            // After 20 frames the popup has risen and is still opaque. 40 frames later its alpha
            // is between 0.2 and 0.4, and after 20 more it is inactive again.
            EngineLoop.Run(20);
            Assert.True(popup.transform.position.y > y);
            Assert.Equal(1f, popup.text.color.a);
            EngineLoop.Run(40);
            Assert.InRange(popup.text.color.a, 0.2f, 0.4f);
            EngineLoop.Run(20);
            Assert.False(popup.gameObject.activeSelf);
            MainConroller.Instance.PopupMessage("+7", Player, Vector3.up, Color.white);
            Assert.Equal(size + 2, pool.childCount);          // a returned one is used again
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
