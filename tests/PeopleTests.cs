/*
 * Tests of the level-1 pedestrians. Each test starts a fresh run through Play.Level, finds walkers
 * by name, and moves the walkers or the player. It then advances EngineLoop and asserts positions,
 * animation states, activity and counters. AI walkers follow named graph nodes. PeopleAI and
 * PeopleAISimple walkers can be pushed to death and come back only after a wait with the player
 * far away. Old and Stroller go inactive when the player is far enough and return when the player
 * comes back. Most tests end by requiring EngineLoop.Errors to be empty, so any error logged
 * during the frames fails them.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    public class PeopleTests
    {
        [Fact]
        public void GraphPathAndSimpleWalkersWalk()
        {
            Play.Level(1);
            AI walker = Find<AI>("Walker");
            PeopleAI woman = Find<PeopleAI>("Woman");
            Transform stroller = GameObject.Find("Stroller").transform;
            Vector3 w = walker.transform.position, p = woman.transform.position, s = stroller.position;
            // 100 frames of 0.05 s give five seconds of walking. In that time the woman and the
            // stroller must cover more than 5 units and the graph walker more than 2.
            EngineLoop.Run(100, 0.05f);
            Assert.StartsWith("Walk", walker.curNode.name);
            Assert.True(Vector3.Distance(w, walker.transform.position) > 2);
            Assert.True(Vector3.Distance(p, woman.transform.position) > 5);
            Assert.True(Vector3.Distance(s, stroller.position) > 5);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FindStartNodeTakesTheNearestNode()
        {
            Play.Level(1);
            AI walker = Find<AI>("Walker");
            // Each position is placed so that a different node is closest. A result that ignored
            // distance would fail one of the two checks.
            walker.transform.position = new Vector3(-4, 0.8f, 22);
            Assert.Equal("Node1", walker.FindStartNode().name);
            walker.transform.position = new Vector3(-21, 0.3f, 45);
            Assert.Equal("Node10", walker.FindStartNode().name);
        }

        [Fact]
        public void AWalkerWhoseNodeIsTheExitRunsToItWhenNear()
        {
            Play.Level(1);
            GameObject exit = GameObject.Find("Walk1"), go = new GameObject("Leaver");
            // The walker starts three units from Walk1, close enough that it should head straight
            // for its exit.
            go.transform.position = exit.transform.position + Vector3.left * 3;
            // The Animator is added before the AI component, so it is already on the object when
            // AI is attached.
            go.AddComponent<Animator>();
            AI leaver = go.AddComponent<AI>();
            leaver.exitObj = exit;
            EngineLoop.Run(10);
            Assert.Same(exit, leaver.curNode);
            // stateAnim 1 is the state the test name calls running to the exit.
            Assert.Equal(1, leaver.stateAnim);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void APushedWalkerFleesOrFallsAndComesBackOnlyWhenThePlayerIsFar()
        {
            Play.Level(1);
            PeopleAI woman = Find<PeopleAI>("Woman"), old = Find<PeopleAI>("Old");
            // A new list is subscribed here because this test starts through Level, and only At
            // sets up the shared items list.
            items = new System.Collections.Generic.List<ItemType>();
            MainConroller.Instance.taskController.ItemIncremented += items.Add;
            // The woman gets a push of 1, which leaves her alive and fleeing. The old walker gets
            // a push of 5, which kills him. Together the two pushes must add exactly one Mankik
            // item.
            woman.Push(1);
            old.Push(5);
            EngineLoop.Run(110);
            Assert.Single(items, i => i == ItemType.Mankik);
            Assert.True(woman.gameObject.activeSelf);
            // Speed 3.3 and animator switch 2 mark the flee state the woman is expected to be in.
            Assert.Equal(3.3f, woman.agent.speed);
            Assert.Equal(2, woman.GetComponent<Animator>().GetInteger("switch"));
            Assert.False(old.gameObject.activeSelf);
            Assert.False(old.GetComponent<Rigidbody>().isKinematic);
            // 250 one-second frames pass with the player still near, and the body must stay down.
            // So regeneration waits for the player to be far, not for time alone.
            EngineLoop.Run(250, 1f);
            Assert.False(old.gameObject.activeSelf);
            Player(new Vector3(0, 0, 200));
            EngineLoop.Run(250, 1f);
            Assert.True(old.gameObject.activeSelf);
            // He comes back with health 3 but with on false, and stays idle until the player
            // returns near.
            Assert.Equal(3, old.health);
            Assert.False(old.on);
            Player(Vector3.zero);
            EngineLoop.Run(35);
            Assert.True(old.on);
            Vector3 back = old.transform.position;
            EngineLoop.Run(50);
            Assert.True(Vector3.Distance(back, old.transform.position) > 1, "the regenerated walker walks");
            PeopleAISimple stroller = Find<PeopleAISimple>("Stroller");
            old.Push(5);
            stroller.Push(3);
            EngineLoop.Run(110);
            EngineLoop.Run(20, 1f); // they lie dead beside the player
            Player(new Vector3(0, 0, 200));
            // Here the player leaves only after both are dead, and 225 s away is enough for both
            // to regenerate.
            EngineLoop.Run(225, 1f);
            Assert.True(old.gameObject.activeSelf && stroller.gameObject.activeSelf);
            Player(Vector3.zero);
            EngineLoop.Run(35);
            old.Push(5);
            stroller.Push(3);
            EngineLoop.Run(110);
            Player(new Vector3(0, 0, 200));
            EngineLoop.Run(5, 1f);
            Assert.False(old.gameObject.activeSelf, "killed again, it waits its whole regeneration time");
            Assert.False(stroller.gameObject.activeSelf);
        }

        [Fact]
        public void FarWalkersSleepAndWake()
        {
            Play.Level(1);
            // GameObject.Find sees only active objects. At z 100 the old walker is already asleep
            // while the stroller is still awake, and at z 200 the stroller sleeps too, so the two
            // have different sleep distances.
            Player(new Vector3(0, 0, 100));
            EngineLoop.Run(35);
            Assert.False(GameObject.Find("Old") != null);
            Assert.NotNull(GameObject.Find("Stroller"));
            Player(new Vector3(0, 0, 200));
            EngineLoop.Run(35);
            Assert.Null(GameObject.Find("Stroller"));
            Player(Vector3.zero);
            EngineLoop.Run(35);
            Assert.NotNull(GameObject.Find("Old"));
            Assert.NotNull(GameObject.Find("Stroller"));
        }

        [Fact]
        public void OldTownKnocksDownWalkersAndThePlayerAndRespawnsThem()
        {
            Play.Level(1);
            // A click at screen point (50, 705) is pressed and released over two frames. The
            // CameraGUI is then expected at cell (4, 1) with menu as its next scene.
            Input.mousePosition = new Vector3(50, 705, 0);
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step();
            CameraGUI gui = Find<CameraGUI>("CameraGUI");
            Assert.Equal((4, 1), (gui.x, gui.y));
            Assert.Equal("menu", gui.nextScene);

            GameObject walker = GameObject.Find("Walker");
            // Moving the walker onto the PLAYER knocks it down within one frame. That scores 10
            // points and leaves a Walker1(Clone) ragdoll with a WhiteBlood effect, registered in
            // Hide.men.
            walker.transform.position = GameObject.Find("PLAYER").transform.position;
            int score = Control.score;
            EngineLoop.Step();
            Assert.Equal(score + 10, Control.score);
            GameObject ragdoll = GameObject.Find("Walker1(Clone)");
            Assert.NotNull(ragdoll.transform.Find("WhiteBlood(Clone)"));
            Assert.Contains(ragdoll, Hide.men);
            EngineLoop.Run(105);
            Assert.Null(GameObject.Find("Walker1(Clone)"));
            Assert.True(Vector3.Distance(new Vector3(-4, 0.8f, -4), Hide.men[0].transform.position) < 0.5f);
            Assert.True(Find<Restart>("PLAYER") != null, "the scripted car ran the PLAYER down");
            // A Restart component on the PLAYER marks it as run down. 70 frames later the PLAYER
            // must carry Char_TP again.
            EngineLoop.Run(70);
            Assert.NotNull(Find<Char_TP>("PLAYER"));
            // The first logged error becomes the failure message.
            Assert.True(EngineLoop.Errors.Count == 0, EngineLoop.Errors.Count > 0 ? EngineLoop.Errors[0] : "");
        }
    }
}
