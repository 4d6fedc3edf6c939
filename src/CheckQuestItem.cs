/*
 * Completes the mission when a collider tagged tagName enters this trigger.
 */
using UnityEngine;

public class CheckQuestItem : MonoBehaviour
{
	public string tagName;

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == tagName)
		{
			MainConroller.Instance.taskController.CompleteMission();
		}
	}
}
