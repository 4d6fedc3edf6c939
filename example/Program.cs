// The start: registers the game's scenes with the engine stand-in, loads "menu" and runs frames of
// 0.02 s, passing typed input on, one command a line:
//   tap NAME | press KEY | release KEY | mouse X Y | wait N | quit
// KEY is a key name (W, A, S, D, Space) or "mouse" for the left button. After each wait it prints
// one status line of what the screen shows.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Scenes.Register();
            SceneManager.LoadScene("menu");
            EngineLoop.Run(2); // the load, then the frame in which its scripts start
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                if (!Run(words)) Console.WriteLine("? " + line);
            }
            PlayerPrefs.Save(); // as the engine does when the program quits
        }

        static bool Run(string[] w)
        {
            switch (w[0])
            {
                case "tap":
                    if (w.Length < 2) return false;
                    Button tapped = Kit.FindButton(w[1]);
                    if (!Kit.Tap(w[1])) return false;
                    EngineLoop.Step();
                    if (tapped == null) EngineLoop.Step(); // a scene was loaded: its scripts start before the next command
                    return true;
                case "press":
                case "release":
                    if (w.Length < 2) return false;
                    bool held = w[0] == "press";
                    if (w[1] == "mouse") Input.SetMouseButton(0, held);
                    else if (Enum.TryParse(w[1], true, out KeyCode key)) Input.SetKey(key, held);
                    else return false;
                    return true;
                case "mouse":
                    if (w.Length < 3 || !float.TryParse(w[1], out float x) || !float.TryParse(w[2], out float y)) return false;
                    Input.mousePosition = new Vector3(x, y, 0);
                    return true;
                case "wait":
                    if (w.Length < 2 || !int.TryParse(w[1], out int n)) return false;
                    EngineLoop.Run(n);
                    Console.WriteLine(Status());
                    return true;
            }
            return false;
        }

        /// <summary>One line of what the screen shows.</summary>
        public static string Status()
        {
            string s = "[" + SceneManager.GetActiveScene().name + "]";
            if (Control.control == null) return s + " level " + PlayerData.missionLevel + " coins " + PlayerData.scores;
            TaskController task = MainConroller.Instance.taskController;
            return s + " level " + PlayerData.missionLevel + " coins " + Control.score + " health " + Control.Health
                + " ammo " + Control.BazookaAmmo + " stars " + Array.FindAll(CopController.Instance.star, s => s.activeSelf).Length
                + " mission \"" + task.textManager.text.text.Replace("\n", " ") + "\" progress " + task.progressText.text
                + " at " + Place(MainConroller.Instance.player.transform.position) + Heard()
                + (Time.timeScale == 0 ? " (paused)" : "");
        }

        static string Place(Vector3 p) { return "(" + p.x.ToString("F1") + ", " + p.z.ToString("F1") + ")"; }

        /// <summary>The last sound AudioM played, if any.</summary>
        static string Heard()
        {
            var played = AudioM.a == null ? null : AudioM.a.source.played;
            return played == null || played.Count == 0 || played[played.Count - 1] == null ? "" : " sound " + played[played.Count - 1].name;
        }
    }
}
