using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void TheMenuOpensTheSuburbAndThePlayerWalks(int level)
        {
            Play.Level(level);
            Assert.Equal("suburbScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(level, PlayerData.missionLevel);
            Vector3 start = MainConroller.Instance.player.transform.position;
            Input.SetKey(KeyCode.W, true);
            EngineLoop.Run(200);
            Input.SetKey(KeyCode.W, false);
            Vector3 end = MainConroller.Instance.player.transform.position;
            Assert.True(Vector3.Distance(start, end) > 10, "the player did not walk: " + end);
            Assert.Equal(0f, end.y, 2);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
