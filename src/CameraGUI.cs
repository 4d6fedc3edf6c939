/*
 * Counts "Node"- and "Player"-tagged objects once in Awake and draws an immediate-mode GUI. One
 * button loads nextScene; when stats is set, three more buttons show the counts and a hint.
 */
using UnityEngine;

public class CameraGUI : MonoBehaviour
{
	public int x;

	public int y;

	public bool stats;

	public string nextScene = string.Empty;

	public GameObject AI;
	public void Awake()
	{
		GameObject[] array = GameObject.FindGameObjectsWithTag("Node");
		for (int i = 0; i < array.Length; i++)
		{
			this.x++;
		}
		array = GameObject.FindGameObjectsWithTag("Player");
		for (int j = 0; j < array.Length; j++)
		{
			this.y++;
		}
	}
	private void OnGUI()
	{
		// Seven integer halvings give Screen.width / 128, so on a 1920-pixel-wide screen the
		// buttons start 15 pixels from the left.
		if (GUI.Button(new Rect(Screen.width / 2 / 2 / 2 / 2 / 2 / 2 / 2, 5f, 125f, 20f), "Next Scene"))
		{
			Application.LoadLevel(this.nextScene);
		}
		if (this.stats)
		{
			// These buttons serve as labels; clicking them does nothing.
			if (GUI.Button(new Rect(Screen.width / 2 / 2 / 2 / 2 / 2 / 2 / 2, 35f, 200f, 20f), "# if nodes = " + this.x + string.Empty))
			{
			}
			if (GUI.Button(new Rect(Screen.width / 2 / 2 / 2 / 2 / 2 / 2 / 2, 65f, 200f, 20f), "# if AI = " + this.y + string.Empty))
			{
			}
			if (GUI.Button(new Rect(Screen.width / 2 / 2 / 2 / 2 / 2 / 2 / 2, 95f, 200f, 20f), "Left click to spawn more AI"))
			{
			}
		}
	}
}
