/*
 * Shows the saved mission level number in text on start.
 */
using UnityEngine;

public class DebugTextlvl : MonoBehaviour
{
    public UnityEngine.UI.Text text;

    void Start()
    {
        text.text = PlayerData.missionLevel.ToString();
    }

    void Update()
    {
        
    }
}
