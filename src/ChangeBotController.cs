/*
 * Sets the bot controller's max_objects to 0 when the mission level matches levelNumber.
 */
using UnityEngine;

public class ChangeBotController : MonoBehaviour
{
    public int levelNumber;

    void Start()
    {
        if (PlayerData.missionLevel == levelNumber)
        {
            MainConroller.Instance.botController.max_objects = 0;
        }
    }
}
