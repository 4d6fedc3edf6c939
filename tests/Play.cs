// Test harness: a clean engine, the example's scenes, and a player's taps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        static Play()
        {
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        }

        /// <summary>A fresh engine with the example's scenes and no saved progress; loads a scene.</summary>
        public static void Fresh(string scene = "menu", bool keepPrefs = false)
        {
            EngineLoop.Reset();
            if (!keepPrefs) File.Delete(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
            ResetStatics();
            Scenes.Register();
            Load(scene);
        }

        /// <summary>The game keeps its state in statics; a new run of the program starts them anew.</summary>
        static void ResetStatics()
        {
            PlayerData.instance = null;
            URLsManager.instance = null;
            GMHZ_Show.Instance = null;
            PlayerData.missionLevel = 0;
            Control.score = 0;
            typeof(GMHZ_Show).GetField("first_time_shown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            CrossPromoData.isCrossShowed = false;
        }

        public static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            EngineLoop.Step();
        }

        /// <summary>Taps the named button and runs one frame; fails when it is not there to tap.</summary>
        public static void Tap(string name)
        {
            Assert.True(Kit.Tap(name), "no active button " + name);
            EngineLoop.Step();
        }

        /// <summary>From the menu into a level of the free regime.</summary>
        public static void Level(int level)
        {
            Fresh();
            if (level == 0) { Tap("Missions"); Tap("Suburb"); }
            else
            {
                PlayerData.highestLevel = Math.Max(PlayerData.highestLevel, level);
                PlayerPrefs.SetInt("HigestLevel", PlayerData.highestLevel); // the suburb reloads progress
                Tap("Free"); Tap("Suburb"); Tap("Level" + level);
            }
            EngineLoop.Step();
        }

        /// <summary>The component T on the active object of that name or path.</summary>
        public static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

        public static void Player(Vector3 at) { MainConroller.Instance.player.transform.position = at; }

        /// <summary>The mission items counted since the last At.</summary>
        public static List<ItemType> items;

        /// <summary>Level 1 with the player put at a spot (facing +z) and the mission items it counts from then on.</summary>
        public static GameObject At(float x, float z)
        {
            Level(1);
            GameObject player = MainConroller.Instance.player;
            Player(new Vector3(x, 0, z));
            items = new List<ItemType>();
            MainConroller.Instance.taskController.ItemIncremented += items.Add;
            EngineLoop.Step();
            return player;
        }

        public static string[] Popups()
        {
            return GameObject.Find("Pools/Popup").GetComponentsInChildren<InGamePopup>().Select(p => p.text.text).ToArray();
        }
    }
}
