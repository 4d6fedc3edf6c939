/*
 * Runs the game end to end: one test opens the suburb level and walks the player with W, and the
 * other pipes tap and wait commands through standard input into Example.Program.Main with the
 * debug flag off, then checks the share URL, the ad log and the restored time scale.
 */
using System;
using System.IO;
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
            // Walking must keep the player on the ground plane, within two decimal places of zero
            // height.
            Assert.Equal(0f, end.y, 2);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheStartsFirstTapsReachStartedScenesAndAReleaseBuildShowsTheSdkAd()
        {
            Environment.SetEnvironmentVariable("GAME_DEBUG_BUILD", "0");
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var log = new StringWriter();
            // Console streams and the environment variable are process-wide, so the finally block
            // restores them even if Main throws, leaving later tests unaffected.
            try
            {
                Play.Fresh();
                // Each line is one command; the single Facebook tap must open exactly one sharer
                // URL, and after the five second wait no AdCanvas may remain and time must run at
                // normal speed.
                Console.SetIn(new StringReader("tap Facebook\ntap Missions\ntap Suburb\ntap Grab\nwait 5\nquit\n"));
                Console.SetOut(log);
                Example.Program.Main();
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
                Environment.SetEnvironmentVariable("GAME_DEBUG_BUILD", null);
            }
            Assert.StartsWith("http://m.facebook.com/sharer.php", Assert.Single(Application.openedURLs));
            Assert.Contains("interstitial shown", log.ToString());
            Assert.Null(GameObject.Find("AdCanvas"));
            Assert.Equal(1, Time.timeScale);
            Assert.Empty(EngineLoop.Errors);
        }
    }
}
