/*
 * Checks that progress persists through PlayerPrefs: a fresh start seeds defaults, SaveData stores
 * the static PlayerData fields with the score taken from Control.score, a start with keepPrefs
 * reads them back, and ClearData drops the keys so LoadData returns to defaults.
 */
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

            // Zeroing the fields first means the later asserts can only pass if the second start
            // loaded them from prefs.
            PlayerData.highestLevel = 0;
            PlayerData.scores = 0;
            Play.Fresh(keepPrefs: true);
            Assert.Equal(4, PlayerData.highestLevel);
            Assert.Equal(250, PlayerData.scores);
        }

        [Fact]
        public void ClearDataWipesTheSavedProgress()
        {
            Play.Fresh();
            PlayerData.highestLevel = 7;
            PlayerData.instance.SaveData();
            PlayerData.instance.ClearData();
            Assert.False(PlayerPrefs.HasKey("HigestLevel"));
            PlayerData.instance.LoadData();
            Assert.Equal(1, PlayerData.highestLevel);
        }

        [Fact]
        public void OnKeepsTheScreenAwakeAndSurvivesLoadsWithThePlayerData()
        {
            // Resetting the timeout first makes the NeverSleep check depend on the taps.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Play.Fresh();
            Play.Tap("Missions");
            Play.Tap("Suburb");
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
            Assert.NotNull(GameObject.Find("ON"));
            Assert.NotNull(GameObject.Find("PlayerData"));
        }
    }
}
