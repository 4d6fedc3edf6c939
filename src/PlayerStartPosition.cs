/*
 * On Start, if missionLevel equals levelNumber, moves the object named "PLAYER" to startPosition's
 * position and rotation; otherwise it does nothing.
 */
using UnityEngine;

public class PlayerStartPosition : MonoBehaviour
{
	public Transform startPosition;

	public int levelNumber;

	private GameObject player;

	private void Start()
	{
		if (PlayerData.missionLevel == this.levelNumber)
		{
			this.player = GameObject.Find("PLAYER");
			this.player.transform.position = this.startPosition.position;
			this.player.transform.rotation = this.startPosition.rotation;
		}
	}
}
