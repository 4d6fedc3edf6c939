/*
 * Shows the current mission's description in its Text; TaskController.SetMission calls ShowText.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{
    public Text text;

    public void ShowText(string message)
    {
        text.text = message;
    }
}
