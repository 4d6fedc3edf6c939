// "suburbScene": the player, the controllers, the HUD and the world objects the jobs need.
using UnityEngine;
using static Example.Kit;

namespace Example
{
    public static partial class Scenes
    {
        static void Suburb()
        {
        }
    }
}
