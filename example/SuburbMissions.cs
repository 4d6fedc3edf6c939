// "suburbScene", the missions' part: the level-only objects. On the "get to the marked place" levels
// (7, 16, 28, the police after you) the goal sits in the mission zone and completes the level when
// the player reaches it; the player starts on the far side and no pickups spawn. The win screen gets
// the store links.
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void Missions(Transform world)
        {
            MainConroller main = GameObject.Find("MainController").GetComponent<MainConroller>();
            Transform win = GameObject.Find("HUD").transform.Find("WinScreen");
            Btn("RateUs", win, main.OpenGameURL);
            Btn("MoreGames", win, main.OpenFreeGamesURL);
            foreach (int level in new[] { 7, 16, 28 })
            {
                Vector3 zone = world.Find("Zone" + level).position;
                GameObject goal = Obj("Goal" + level, world, zone, null, IgnoreRaycast);
                Add<DestroyIfLevelDoesntMatch>(goal, d => d.levelNumber = level);
                Sphere(goal, 5, true);
                Add<CheckQuestItem>(goal, c => c.tagName = "Player");
                Add<ChangeBotController>(goal, c => c.levelNumber = level);
                Transform start = Obj("Start" + level, goal.transform, -zone).transform;
                start.LookAt(zone);
                Add<PlayerStartPosition>(goal, p => { p.levelNumber = level; p.startPosition = start; });
            }
        }
    }
}
