/*
 * Drives level 1 through button taps and frame steps, then checks the effects of attacks, grabs,
 * eating and collisions on score, health, aggro, popups and collected items. Each test taps HUD
 * buttons by name, advances time with EngineLoop.Run or Step, and reads static state such as
 * Control.score, Control.Health and CopController.Instance. The frame counts between taps matter,
 * because a stomp tapped right after a hit is ignored. Every test ends by asserting that
 * EngineLoop recorded no errors.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>Attacks (ObjectPhysics, the HUD's attack buttons) and being hit (PlayerCollider), level 1.</summary>
    public class AttackTests
    {

        [Fact]
        public void AttackKnocksDownThePedestrianInReachForScoreAndAggro()
        {
            // One Attack tap is worth 30 score and 12 aggro. After 150 frames the pedestrian is
            // gone from the scene and counted as a Man item.
            At(-8, -3);
            Play.Tap("Attack");
            Assert.Equal(30, Control.score);
            Assert.Equal(12, CopController.Instance.aggroLvl);
            Assert.Contains("Killed", Popups());
            EngineLoop.Run(150);
            Assert.Null(GameObject.Find("Man"));
            Assert.Contains(ItemType.Man, items);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void StompHurtsMoreThanAHitOneAttackASecondAndAKillScores()
        {
            At(-8, 5);
            ManAI bot = Find<ManAI>("Bot");
            // A hit takes 23 health, as the -23 popup shows. The stomp tapped at once changes
            // nothing, while the one 50 frames later takes 35, from 77 to 42.
            Play.Tap("Attack");
            Assert.Equal(77, bot.healthCurrent);
            Assert.Contains("-23", Popups());
            Play.Tap("Stomp");
            Assert.Equal(77, bot.healthCurrent);
            EngineLoop.Run(50);
            Play.Tap("Stomp");
            Assert.Equal(42, bot.healthCurrent);
            EngineLoop.Run(50);
            // At 10 health the next 23-point hit kills, and the kill adds 20 to whatever score the
            // earlier taps left.
            bot.healthCurrent = 10;
            int score = Control.score;
            Play.Tap("Attack");
            Assert.Equal(score + 20, Control.score);
            Assert.Contains("Killed", Popups());
            EngineLoop.Run(160);
            Assert.False(bot.gameObject.activeSelf);
            Assert.Contains(ItemType.Man, items);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void GrabLiftsTheCarAndTheNextTapThrowsIt()
        {
            GameObject player = At(8, -5);
            GameObject car = GameObject.Find("Car");
            Play.Tap("Grab");
            // zahvat is true while the car hangs under Hand. It is false once the Attack tap
            // throws the car back under World as a non-kinematic body.
            Assert.True(player.GetComponent<ObjectPhysics>().zahvat);
            Assert.Equal("Hand", car.transform.parent.name);
            EngineLoop.Run(50);
            Play.Tap("Attack");
            Assert.False(player.GetComponent<ObjectPhysics>().zahvat);
            Assert.Equal("World", car.transform.parent.name);
            Assert.False(car.GetComponent<Rigidbody>().isKinematic);
            Vector3 from = car.transform.position;
            EngineLoop.Run(10);
            // Moving more than 5 units in 10 frames shows the throw gave the car speed. Grab and
            // throw together leave the score at 15.
            Assert.True(Vector3.Distance(from, car.transform.position) > 5);
            Assert.Equal(15, Control.score);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void GrabAndEatPassOverTheStroller()
        {
            At(-15, -3);
            GameObject stroller = GameObject.Find("Stroller");
            Play.Tap("Grab");
            EngineLoop.Run(60);
            Play.Tap("Eat");
            // Neither Grab nor Eat moves the stroller out from under its Strollers parent.
            Assert.Equal("Strollers", stroller.transform.parent.name);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void EatingSwallowsThePedestrianAndHeals()
        {
            At(-8, -3);
            // From 50, eating adds 45 health for 95 and 7 score. The second Eat, 80 frames later
            // with the pedestrian gone, leaves health at 95.
            Control.Health = 50;
            Play.Tap("Eat");
            EngineLoop.Run(30);
            Assert.Equal(95, Control.Health);
            Assert.Contains("+45 Health", Popups());
            Assert.Equal(7, Control.score);
            Assert.Contains(ItemType.EatHumen, items);
            Assert.Null(GameObject.Find("Man"));
            EngineLoop.Run(50);
            Play.Tap("Eat");
            EngineLoop.Run(30);
            Assert.Equal(95, Control.Health);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AHitBreaksTheBuildingAndAboveLevel10ThrowsThePlayerBackForHalfASecondAndAStompThrowsThePedestrianAway()
        {
            GameObject player = At(-8, 11);
            // Level 11 is above 10, so besides breaking the shop (12 live cubes, 25 score) the hit
            // turns off Char_TP and makes the body fall for 30 frames, the half second of the test
            // name.
            PlayerData.attak1lvl = 11;
            Play.Tap("Attack");
            Assert.False(Find<MeshRenderer>("Shop").enabled);
            Assert.Equal(12, CubeManager.Instance.liveCube.Count);
            Assert.Equal(25, Control.score);
            Assert.False(player.GetComponent<Char_TP>().enabled);
            Assert.False(player.GetComponent<Rigidbody>().isKinematic);
            Assert.True(player.GetComponent<Rigidbody>().useGravity);
            Assert.Equal(new Vector3(0, -2, -8), player.GetComponent<Rigidbody>().velocity); // away from the shop, at (-8, 16)
            EngineLoop.Run(30);
            Assert.True(player.GetComponent<Char_TP>().enabled);
            Assert.True(player.GetComponent<Rigidbody>().isKinematic);

            At(-8, -3);
            PlayerData.attak1lvl = 11;
            Play.Tap("Stomp");
            Vector3 pushed = Find<Rigidbody>("Man").velocity; // the man stands at (-8, 0)
            Assert.Equal(0f, pushed.x, 3);
            Assert.True(pushed.z > 2);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void AMovingCarKnocksThePlayerDownHurtsAndStops()
        {
            GameObject player = At(-8, 25);
            int f = 0;
            // Steps one frame at a time, at most 60, until Char_TP goes off, so f counts the
            // frames the knock-down took. The Run after it brings the total to 60.
            for (; f < 60 && player.GetComponent<Char_TP>().enabled; f++) EngineLoop.Step();
            Assert.True(player.GetComponent<Rigidbody>().useGravity); // knocked down, the body falls
            EngineLoop.Run(60 - f);
            // After the crash, health is 80, an explosion exists and the car's speed is 0. Control
            // returns within 30 more frames.
            Assert.Equal(80, Control.Health);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));
            Assert.Equal(0f, Find<CarAI>("Car0").speed);
            EngineLoop.Run(30);
            Assert.True(player.GetComponent<Char_TP>().enabled);
            Assert.Empty(EngineLoop.Errors);
        }

        [Theory]
        [InlineData("CopCarHolder", 65)]
        [InlineData("MilitaryCarHolder", 50)]
        public void PoliceAndArmyCarsHurtOnceAndExplode(string car, int health)
        {
            // Two frames with W held bring the hit: health 65 from the police car, 50 from the
            // army car. Moving onto the car 30 frames later costs nothing more.
            GameObject player = At(8, car == "CopCarHolder" ? 6.95f : 18.95f);
            Input.SetKey(KeyCode.W, true);
            EngineLoop.Run(2);
            Input.SetKey(KeyCode.W, false);
            Assert.Equal(health, Control.Health);
            EngineLoop.Run(30);
            player.transform.position = GameObject.Find(car).transform.position;
            EngineLoop.Run(100);
            Assert.Equal(health, Control.Health);
            // After 100 frames the car's (Clone) child is gone, and only the police car adds a
            // CopCar item.
            Assert.Null(GameObject.Find(car + "/" + car.Replace("Holder", "(Clone)")));
            Assert.Equal(car == "CopCarHolder", items.Contains(ItemType.CopCar));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PropsArePushedAndParkedCarsBurnButScoreOnlyOnce()
        {
            GameObject player = At(-5, -5.5f);
            // Touching the bench pushes it at (0, 0, -2) for 5 score. Touching the parked car sets
            // it on fire for 15 more without hurting the player.
            Assert.Equal(new Vector3(0, 0, -2), Find<Rigidbody>("Bench").velocity);
            Assert.Equal(5, Control.score);
            player.transform.position = new Vector3(8, 0, -1.5f);
            EngineLoop.Step();
            Assert.True(Find<CarAI>("Car").onfire);
            Assert.Equal(20, Control.score);
            Assert.Equal(100, Control.Health);
            player.transform.position = Vector3.zero;
            // After 600 frames away, touching the still-burning car again adds no score.
            EngineLoop.Run(600);
            player.transform.position = new Vector3(8, 0, -1.5f);
            EngineLoop.Step();
            Assert.True(Find<CarAI>("Car").onfire);
            Assert.Equal(20, Control.score);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
