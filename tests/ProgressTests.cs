using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ProgressTests
    {
        [Fact]
        public void FirstRunSavesDefaultsAndALaterRunLoadsWhatWasSaved()
        {
            Play.Fresh();
            Assert.Equal(1, PlayerData.highestLevel);
            Assert.Equal(100, PlayerData.maxHealth);
            Assert.Equal(1, PlayerData.attak1lvl);
            Control.score = 250;
            PlayerData.highestLevel = 4;
            PlayerData.instance.SaveData();

            PlayerData.highestLevel = 0;
            PlayerData.scores = 0;
            Play.Fresh(keepPrefs: true);
            Assert.Equal(4, PlayerData.highestLevel);
            Assert.Equal(250, PlayerData.scores);
        }
    }
}
