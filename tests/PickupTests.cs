/*
 * Tests of the level-1 pickups and zones, nearly all starting from Play.At. At places the player,
 * subscribes the shared items list to the task controller and steps one frame. The tests then move
 * the player or hold W and advance EngineLoop. They check score, health, ammo, the popup texts,
 * the dizzy state, which world objects are active, and the mission items recorded. Taken pickups
 * and the blown fuel automat are expected to come back after 240 s.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Pickups and zones (AddScores, Explosion, ActivateDizzy, PlayerDizzyEffect, Pee, CheckQuestItem), level 1.</summary>
    public class PickupTests
    {
        /// <summary>
        /// Dizziness counts only while both effects are on: the camera's MotionBlur and the
        /// player's RandomMovement.
        /// </summary>
        static bool Dizzy()
        {
            return Camera.main.GetComponent<MotionBlur>().enabled && MainConroller.Instance.player.GetComponent<RandomMovement>().enabled;
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so a taken or hidden pickup reads as not
        /// shown.
        /// </summary>
        static bool Shown(string path) { return GameObject.Find(path) != null; }

        [Fact]
        public void WalkingAheadTakesTheCoinTheMushroomTheHealthAndTheAmmo()
        {
            At(0, 0);
            // Starting at 50, the health pack's +20 shows as exactly 70.
            Control.Health = 50;
            Input.SetKey(KeyCode.W, true);
            // Holding W for 40 frames walks over the coin and the mushroom. The next 60 frames
            // reach the health pack, which ends the dizziness, and then the ammo.
            EngineLoop.Run(40);
            Assert.Equal(10, Control.score);
            Assert.Contains("+10", Popups());
            Assert.True(Dizzy());
            EngineLoop.Run(60);
            Input.SetKey(KeyCode.W, false);
            Assert.Equal(70, Control.Health);
            Assert.Equal(1, Control.BazookaAmmo);
            Assert.Contains("+20 Health", Popups());
            Assert.Contains("Bazooka +1 shoots", Popups());
            Assert.False(Dizzy());
            // The ammo pickup adds no mission item, so items holds only three entries.
            Assert.Equal(new[] { ItemType.Coin, ItemType.Mushroom, ItemType.HealthPack }, items);
            // The second argument names the pickup in the failure message.
            foreach (string name in new[] { "Coin", "Mushroom", "Health", "Ammo" }) Assert.False(Shown("World/" + name), name);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void OnlyThePlayerTakesPickupsAndTheyAndTheMushroomReturnAfter240Seconds()
        {
            GameObject player = At(0, 0);
            // The NPC Man is put ahead of the start, and the score staying 0 shows that pickups
            // ignore any body but the player.
            GameObject.Find("Man").transform.position = new Vector3(0, 0, 8);
            EngineLoop.Step();
            Assert.Equal(0, Control.score);
            // The score of 10 checked later comes from this pass. Nothing else is taken before it,
            // because the player then waits at (-20, 0, -20).
            player.transform.position = new Vector3(2.5f, 0, 6);
            EngineLoop.Step();
            player.transform.position = new Vector3(2.5f, 0, 10);
            EngineLoop.Step();
            Assert.True(Dizzy());
            player.transform.position = new Vector3(-20, 0, -20);
            // After 121 one-second frames the dizziness has worn off, but the coin and the
            // mushroom are still gone. 120 more, 241 s in all, bring them back.
            EngineLoop.Run(121, 1f);
            Assert.False(Dizzy());
            Assert.False(Shown("World/Coin") || Shown("World/Mushroom"));
            EngineLoop.Run(120, 1f);
            Assert.True(Shown("World/Coin") && Shown("World/Mushroom"));
            Assert.Equal(10, Control.score);

            // The returned mushroom makes the player drift again; the health pack still cures it.
            player.transform.position = new Vector3(2.5f, 0, 10);
            // Comparing the yaw before and after 100 frames detects the RandomMovement drift
            // without knowing its size.
            float heading = player.transform.eulerAngles.y;
            EngineLoop.Run(100);
            Assert.True(Dizzy());
            Assert.NotEqual(heading, player.transform.eulerAngles.y);
            player.transform.position = new Vector3(0, 0, 14);
            EngineLoop.Step();
            heading = player.transform.eulerAngles.y;
            EngineLoop.Run(100);
            Assert.False(Dizzy());
            Assert.Equal(heading, player.transform.eulerAngles.y);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheFuelAutomatExplodesOnceAndRearmsAfter240Seconds()
        {
            // At (0, -5) the single step inside At already sets off the automat. That gives 30
            // points in all, a Fire clone and playing Blast1 particles.
            GameObject player = At(0, -5);
            Assert.Equal(30, Control.score);
            Assert.Contains("+30", Popups());
            Assert.Equal(new[] { ItemType.Coin, ItemType.FuelAutomat }, items);
            Assert.NotNull(GameObject.Find("Fire(Clone)"));
            Assert.True(Find<ParticleSystem>("FuelAutomat/Blast1").isPlaying);
            player.transform.position = Vector3.zero;
            // 80 frames away let the blast end, after which Blast1 is no longer found.
            EngineLoop.Run(80);
            Assert.Null(GameObject.Find("FuelAutomat/Blast1"));
            player.transform.position = new Vector3(0, 0, -5);
            // Coming back before 240 s gives no points. After 241 one-second frames a new visit
            // brings the score to 60, a second +30.
            EngineLoop.Step();
            Assert.Equal(30, Control.score);
            player.transform.position = Vector3.zero;
            EngineLoop.Run(241, 1f);
            player.transform.position = new Vector3(0, 0, -5);
            EngineLoop.Step();
            Assert.Equal(60, Control.score);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ThePeeButtonShowsOnlyInTheZoneAndPeeingCompletesTheMission()
        {
            GameObject player = At(0, 0);
            // The Pee button is off at the start, appears at (40, 0, 40), and hides again as soon
            // as the player leaves.
            Assert.False(Shown("Pee"));
            player.transform.position = new Vector3(40, 0, 40);
            EngineLoop.Step();
            Assert.True(Shown("Pee"));
            player.transform.position = Vector3.zero;
            EngineLoop.Step();
            Assert.False(Shown("Pee"));
            player.transform.position = new Vector3(40, 0, 40);
            EngineLoop.Step();
            // Play.Tap fails the test if the button is not active, so this also checks that the
            // button came back on re-entry.
            Play.Tap("Pee");
            Assert.Equal(new[] { ItemType.Peeing }, items);
            Assert.True(Shown("PeeParticles"));
            Assert.False(Shown("WinScreen"));
            // After 125 frames the peeing is over: the particles are gone and the win screen is
            // shown.
            EngineLoop.Run(125);
            Assert.False(Shown("PeeParticles"));
            Assert.True(Shown("WinScreen"));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheQuestBoxPushedIntoItsZoneCompletesTheMissionAndThePlayerThereDoesNot()
        {
            // Standing at (5, -12) wins nothing. From (5, -5) the player pushes the quest box for
            // 50 frames and then moves away.
            GameObject player = At(5, -12);
            EngineLoop.Run(5);
            Assert.False(Shown("WinScreen"));
            player.transform.position = new Vector3(5, 0, -5);
            EngineLoop.Run(50);
            player.transform.position = Vector3.zero;
            // There is no win right after the push. The box must reach its zone and bring the win
            // screen within the next 60 frames.
            Assert.False(Shown("WinScreen"));
            EngineLoop.Run(60);
            Assert.True(Shown("WinScreen"));
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
