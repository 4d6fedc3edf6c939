/*
 * Loads saved data and hides the second attack button while the second attack level is below 1.
 */
using UnityEngine;

public class AttackButton : MonoBehaviour
{

    public GameObject but2;

    void Start()
    {
        PlayerData.instance.LoadData();
        if (PlayerData.attak2lvl < 1)
        {
            but2.SetActive(false);
        }
    }

    void Update()
    {
    }
}
