/*
 * Removes its object at Start unless the current mission level equals levelNumber.
 */
using UnityEngine;

public class DestroyIfLevelDoesntMatch : MonoBehaviour
{
    public int levelNumber;

    private void Start()
    {
        if (PlayerData.missionLevel != levelNumber)
        {
            Destroy(gameObject);
        }
    }
}
