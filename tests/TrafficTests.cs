/*
 * Exercises traffic and destruction on level 1 by stepping the engine loop with fixed 0.05 s or 1
 * s steps. Cars follow waypoint nodes and scripted drivers move their point markers. Cars stop for
 * red lights, for cars ahead and for pedestrians. Cars far from the player are parked and then
 * woken one a second unless wrecked. Destroyed cars and buildings break into pooled cubes that
 * return to the pool once the player is far away.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class TrafficTests
    {
        /// <summary>
        /// Transform.Find searches direct children by name and also finds inactive ones, so this
        /// reaches cars that have been switched off.
        /// </summary>
        static CarAI Car(string name) { return GameObject.Find("Traffic").transform.Find(name).GetComponent<CarAI>(); }

        [Fact]
        public void CarsFollowTheRoadLoopAndScriptedCarsTheirPoints()
        {
            Play.Level(1);
            Vector3 path = Find<Transform>("pointCar").position, path1 = Find<Transform>("1pointCar").position;
            // Sixty steps of 0.05 s is three seconds of simulated driving.
            EngineLoop.Run(60, 0.05f);
            Assert.Equal("Node3", Car("Car0").curNode.name);
            Assert.True(Car("Car0").transform.position.x > 0);
            Assert.True(Car("Car8").transform.position.x < -10);
            Assert.True(Find<Transform>("pointCar").position.x > path.x + 10, "CarDriver heads for point1");
            Assert.True(Find<Transform>("1pointCar").position.z > path1.z + 10, "CarDriver1 runs its points backwards");
            Assert.Empty(EngineLoop.Errors);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ACarStopsAtTheRedLightThenGoesOnAndPassesTheGreen(bool red)
        {
            Play.Level(1);
            // changeColour flips the light away from the red state the level starts in, so the
            // same route is driven on green.
            if (!red) Find<TrafficLight>("TrafficLight").changeColour();
            CarAI car = Car("Car0");
            // slowest starts at 6, the cruising speed the green run must keep; stopped adds 0.05 s
            // for each step spent at zero speed while Node4 is the target, and 400 steps cap the
            // run at 20 s.
            float slowest = 6, stopped = 0;
            for (int i = 0; i < 400 && car.curNode.name != "Node5"; i++) { EngineLoop.Step(0.05f); if (car.curNode.name == "Node4") { slowest = Mathf.Min(slowest, car.speed); stopped += car.speed == 0 ? 0.05f : 0; } }
            Assert.Equal(red ? 0f : 6f, slowest);
            // On red the car must wait more than 2.5 s, that is more than 50 steps standing still.
            Assert.True(red ? stopped > 2.5f : stopped == 0, "stopped " + stopped + " s");
            Assert.Equal("Node5", car.curNode.name);
        }

        [Fact]
        public void ACarAtADeadEndLeavesTheRoad()
        {
            Play.Level(1);
            CarAI car = Car("Car0");
            // Emptying Node1's successors leaves the car no next node to drive to.
            GameObject.Find("Node1").GetComponent<Waypoint>().possibleNodes = new GameObject[0];
            EngineLoop.Run(40, 0.05f);
            Assert.False(car.gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ACarBrakesBehindACarAndForAPedestrianThenGoesOn()
        {
            Play.Level(1);
            CarAI car = Car("Car0"), ahead = Car("Car5");
            // Car5 is placed 7 units ahead, facing the same way and heading for the same node,
            // then stopped, so Car0 must brake to zero within five steps.
            ahead.transform.position = car.transform.position + Vector3.right * 7;
            ahead.transform.rotation = car.transform.rotation;
            ahead.curNode = GameObject.Find("Node1");
            ahead.StopCar();
            EngineLoop.Run(5, 0.05f);
            Assert.Equal(0f, car.speed);
            ahead.StartCar();
            EngineLoop.Run(20, 0.05f);
            Assert.Equal(6f, car.speed);

            GameObject walker = GameObject.Find("Walker");
            // A walker 3 units in front must stop the car within three steps; moving it to the
            // origin clears the way and 90 steps, 4.5 s, are allowed to regain speed 6.
            walker.transform.position = car.transform.position + car.transform.forward * 3;
            EngineLoop.Run(3, 0.05f);
            Assert.Equal(0f, car.speed);
            walker.transform.position = Vector3.zero;
            EngineLoop.Run(90, 0.05f);
            Assert.Equal(6f, car.speed);
        }

        [Fact]
        public void FarCarsSleepAndWakeOneASecondButWreckedOnesStayDown()
        {
            Play.Level(1);
            Car("Car8").DestrCar();
            Car("Car0").FireStop(10); // hit the player, then put to sleep before its fire is out
            Car("Car0").StopAndGo(10);
            // With the player 200 units away every car is far; after 1.5 s none under Traffic is
            // active, since GetComponentsInChildren skips inactive objects by default.
            Player(new Vector3(0, 0, -200));
            EngineLoop.Run(30, 0.05f);
            Assert.Empty(GameObject.Find("Traffic").GetComponentsInChildren<CarAI>());
            Player(Vector3.zero);
            int[] awake = new int[4];
            // Each 20-step block is one simulated second; the counts 1, 2, 2, 2 show one car
            // waking per second until two are up, while the wrecked Car8 stays off.
            for (int s = 0; s < 4; s++) { EngineLoop.Run(20, 0.05f); awake[s] = GameObject.Find("Traffic").GetComponentsInChildren<CarAI>().Length; }
            Assert.Equal(new[] { 1, 2, 2, 2 }, awake);
            Assert.False(Car("Car8").on);
            Vector3 woke = Car("Car0").transform.position;
            EngineLoop.Run(20, 0.05f);
            Assert.True(Vector3.Distance(woke, Car("Car0").transform.position) > 3, "the woken car drives on");
        }

        [Fact]
        public void DestroyedCarsExplodeIntoDebrisAndThrownOnesBurnOutOnImpact()
        {
            Play.Level(1);
            CarAI car = Car("Car0");
            car.Eats();
            Assert.False(car.gameObject.activeSelf);
            Assert.True(car.isDestr);
            Assert.Equal(4, CubeManager.Instance.liveCube.Count);
            Assert.NotNull(GameObject.Find("Explosion(Clone)"));

            CarAI thrown = Car("Car5");
            // The thrown car is dropped from 50 units above the light and must be burning before
            // it lands; touching another car leaves it active, but hitting the house takes it out.
            thrown.Kinuli();
            thrown.transform.position = GameObject.Find("TrafficLight").transform.position + Vector3.up * 50;
            EngineLoop.Run(25, 0.05f);
            Assert.True(thrown.OnFire);
            thrown.transform.position = Car("Car8").transform.position + Vector3.up;
            EngineLoop.Step();
            Assert.True(thrown.gameObject.activeSelf, "a car it hits does not put it out");
            thrown.transform.position = GameObject.Find("House").transform.position + Vector3.up * 2;
            EngineLoop.Step();
            Assert.False(thrown.gameObject.activeSelf);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ABuildingBreaksIntoPooledCubesAndReturnsWhenThePlayerIsFar()
        {
            Play.Level(1);
            GameObject house = GameObject.Find("House");
            house.GetComponent<DestroyableBuild>().Dest();
            Assert.False(house.GetComponent<MeshRenderer>().enabled);
            Assert.False(house.GetComponent<BoxCollider>().enabled);
            // Dest turns the house into eight cubes, the first at (23, 1, -22); after 2.5 s all of
            // them are back in the inactive pool.
            Assert.Equal(8, CubeManager.Instance.liveCube.Count);
            Assert.Equal(new Vector3(23, 1, -22), CubeManager.Instance.liveCube[0].transform.position);
            EngineLoop.Run(50, 0.05f);
            Assert.Empty(CubeManager.Instance.liveCube);
            Assert.Equal(8, CubeManager.Instance.UnActiveCube.Count);
            Assert.All(CubeManager.Instance.UnActiveCube, c => Assert.False(c.activeSelf));
            // The second Dest must reuse pooled cubes, so the cube manager gains no new children.
            int made = CubeManager.Instance.transform.childCount;
            house.GetComponent<DestroyableBuild>().Dest();
            Assert.Equal(made, CubeManager.Instance.transform.childCount);

            GameObject bin = GameObject.Find("Bin");
            bin.transform.position += Vector3.right * 3;
            // With the player near, 250 one-second steps leave the house broken and the moved bin
            // in place; only after the player moves 200 units away does the house come back and
            // the bin return to (-12, 0, -8).
            EngineLoop.Run(250, 1f);
            Assert.False(house.GetComponent<MeshRenderer>().enabled);
            Assert.NotEqual(new Vector3(-12, 0, -8), bin.transform.position);
            Player(new Vector3(0, 0, -200));
            EngineLoop.Run(250, 1f);
            Assert.True(house.GetComponent<MeshRenderer>().enabled);
            Assert.True(house.GetComponent<BoxCollider>().enabled);
            Assert.Equal(new Vector3(-12, 0, -8), bin.transform.position);
        }
    }
}
