/*
 * Checks mission logic on suburb levels 0 to 30: each level's goal count and reward, unlocking,
 * the win screen and its buttons, police wanted levels, and the reach-a-place mission of level 16.
 * Goals mirrors what TaskController is expected to count on each level. Count feeds matching
 * IncrementItem calls directly, so most tests skip gameplay and only step frames to let the win
 * check run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class MissionTests
    {
        static TaskController Task { get { return MainConroller.Instance.taskController; } }
        static bool Won { get { return MainConroller.Instance.winMenu.gameObject.activeSelf; } }

        /// <summary>
        /// Used by Count for levels whose Goals item is 0, cycling through the nine kinds in order.
        /// </summary>
        static readonly ItemType[] Street = { ItemType.Hezlong, ItemType.Fence, ItemType.Bin, ItemType.Svetofor,
            ItemType.Lamp, ItemType.Zontik, ItemType.Nadgrob, ItemType.Hudrant, ItemType.Klumba };

        /// <summary>Per level: what TaskController counts (Default: a street object) and its goal; 0 = none.</summary>
        static readonly (ItemType item, int goal)[] Goals = {
            (0, 0), (0, 10), (ItemType.Building, 10), (ItemType.Man, 15), (0, 60), (ItemType.Woman, 10),
            (ItemType.EatAnimal, 5), (0, 0), (0, 30), (ItemType.Cloun, 10), (ItemType.CopCar, 5),
            (ItemType.Godzila, 1), (0, 100), (ItemType.Old, 20), (ItemType.Building, 20), (0, 100), (0, 0),
            (ItemType.EatHumen, 30), (0, 160), (ItemType.EatAnimal, 50), (ItemType.Godzila, 2), (ItemType.Cloun, 30),
            (ItemType.CopCar, 10), (0, 150), (ItemType.MillitariCar, 10), (ItemType.Building, 50), (ItemType.Man, 100),
            (0, 222), (0, 0), (ItemType.Hippy, 100), (ItemType.Godzila, 3) };

        static void Count(int level, int n)
        {
            // On a street level, call i uses Street[i % 9], e.g. 10 calls on level 1 cover all
            // nine kinds and then Hezlong again.
            for (int i = 0; i < n; i++)
                Task.IncrementItem(Goals[level].item == 0 ? Street[i % Street.Length] : Goals[level].item);
        }

        [Fact]
        public void EveryLevelCompletesExactlyAtItsGoalPayingItsRewardOnce()
        {
            for (int level = 0; level <= 30; level++)
            {
                Play.Level(level);
                Assert.Equal(Task.descriptions[level], Task.textManager.text.text);
                Assert.Equal(Task.radiuses[level] > 0, Task.arrow.gameObject.activeSelf);
                int goal = Goals[level].goal;
                // A Dog and a Coin are counted on every level first; since the level must still
                // not be won after goal - 1 matching items, neither may count toward any goal.
                Task.IncrementItem(ItemType.Dog);
                Task.IncrementItem(ItemType.Coin);
                Count(level, goal - 1);
                EngineLoop.Step();
                Assert.False(Won, "level " + level + " won before its goal");
                // Levels 0, 7, 16 and 28 have goal 0; Count with -1 does nothing, so these only
                // check that nothing is won.
                if (goal == 0) continue;
                int coins = Control.score, reward = Task.rewards[level];
                Count(level, 1);
                EngineLoop.Step();
                Assert.True(Won, "level " + level + " not won at " + goal);
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(coins + reward, Control.score);
                Assert.Equal(reward.ToString(), MainConroller.Instance.winMenu.money.text);
                // highestLevel becomes the next level but stops at 30 (winning level 30 leaves it
                // at 30), and the same value must be saved under HigestLevel.
                Assert.Equal(System.Math.Min(level + 1, 30), PlayerData.highestLevel);
                Assert.Equal(PlayerData.highestLevel, PlayerPrefs.GetInt("HigestLevel"));
                Assert.Empty(EngineLoop.Errors);
            }
            // Level 30 is the last level won in the loop, and NextLevel there keeps missionLevel
            // at 30.
            Play.Tap("NextLevel");
            EngineLoop.Step();
            Assert.Equal(30, PlayerData.missionLevel);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void LevelOneIsWonByWalkingAlongTheRowOfStreetObjects()
        {
            Play.Level(1);
            int completions = 0;
            // Counting MissionCompleted checks that walking on past the goal still completes the
            // mission only once.
            Task.MissionCompleted += () => completions++;
            Input.SetKey(KeyCode.S, true);                 // backwards from the start, along the row behind it
            // At most 300 frames, stopping as soon as the win menu shows.
            for (int f = 0; f < 300 && !Won; f++) EngineLoop.Step();
            Input.SetKey(KeyCode.S, false);
            Assert.True(Won, "street objects: " + Task.progressText.text);
            Assert.Equal("10", Task.progressText.text);
            Assert.Equal(1, completions);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void WinningUnlocksTheNextLevelAndTheWinScreenLeadsOn()
        {
            Play.Level(3);
            Count(3, 15);
            EngineLoop.Run(5);
            Assert.True(Won);
            // AE_ShowMoney starts the money count-up: after 10 frames the shown number lies
            // strictly between 0 and the reward, and after 60 more it equals the reward.
            MainConroller.Instance.winMenu.AE_ShowMoney();
            EngineLoop.Run(10);
            int shown = int.Parse(MainConroller.Instance.winMenu.money.text);
            Assert.InRange(shown, 1, Task.rewards[3] - 1);
            EngineLoop.Run(60);
            Assert.Equal(Task.rewards[3].ToString(), MainConroller.Instance.winMenu.money.text);
            Play.Tap("RateUs");
            Play.Tap("MoreGames");
            Assert.Equal(2, Application.openedURLs.Count);

            Play.Tap("NextLevel");
            EngineLoop.Step();
            Assert.Equal(4, PlayerData.missionLevel);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Won);
            Assert.Equal(Task.descriptions[4], Task.textManager.text.text);

            // missionLevel is set to 2 before Restart, which must reload level 2, while LoadLast
            // must bring back level 4 and Menu must leave highestLevel at 4.
            PlayerData.missionLevel = 2;
            Play.Tap("Pause");
            Assert.True(MainConroller.Instance.pause);
            Play.Tap("Resume");
            MainConroller.Instance.Restart();
            EngineLoop.Step();
            Assert.Equal(2, PlayerData.missionLevel);
            MainConroller.Instance.LoadLast();
            EngineLoop.Step();
            Assert.Equal(4, PlayerData.missionLevel);
            Assert.Equal("suburbScene", SceneManager.GetActiveScene().name);
            MainConroller.Instance.Menu();
            EngineLoop.Step();
            Assert.Equal("menu", SceneManager.GetActiveScene().name);
            Assert.Equal(4, PlayerData.highestLevel);
            Assert.Empty(EngineLoop.Errors);
        }

        [Theory]
        [InlineData(7, 2)]
        [InlineData(10, 2)]
        [InlineData(16, 3)]
        [InlineData(22, 2)]
        [InlineData(24, 4)]
        [InlineData(28, 5)]
        public void PoliceLevelsRaiseTheWantedLevel(int level, int stars)
        {
            Play.Level(level);
            // 400 frames give the police time to escalate; the wanted level is the number of
            // active star objects.
            EngineLoop.Run(400);
            Assert.Equal(stars, CopController.Instance.star.Count(s => s.activeSelf));
        }

        [Fact]
        public void ReachingTheMarkedPlaceWinsAndOnlyThePlayerTogglesTheArrow()
        {
            Play.Level(16);
            // Only this level's goal objects are present (Goal7 is absent), the player starts on
            // Start16, and no bots spawn.
            Assert.Null(GameObject.Find("Goal7"));
            Transform player = MainConroller.Instance.player.transform;
            Vector3 zone = Task.transform.position;
            Assert.True(Vector3.Distance(GameObject.Find("Goal16/Start16").transform.position, player.position) < 0.01f);
            Assert.Equal(0, MainConroller.Instance.botController.max_objects);
            Assert.True(Task.arrow.gameObject.activeSelf);

            GameObject bot = new GameObject("Bot");
            bot.AddComponent<Rigidbody>();
            bot.AddComponent<SphereCollider>();
            // A body placed 10 units from the zone must not hide the arrow, but the player at 12
            // units hides it and at 40 shows it again; only the zone centre wins.
            bot.transform.position = zone + Vector3.right * 10;
            player.position = zone + Vector3.right * 40;
            EngineLoop.Run(2);
            Assert.True(Task.arrow.gameObject.activeSelf);
            player.position = zone + Vector3.right * 12;
            EngineLoop.Run(2);
            Assert.False(Task.arrow.gameObject.activeSelf);
            player.position = zone + Vector3.right * 40;
            EngineLoop.Run(2);
            Assert.True(Task.arrow.gameObject.activeSelf);
            Assert.False(Won);
            player.position = zone;
            EngineLoop.Run(2);
            Assert.True(Won);
            // Winning level 16 must unlock level 17.
            Assert.Equal(17, PlayerData.highestLevel);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
