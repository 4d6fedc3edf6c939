/*
 * Trigger zone that shows a button while the object named "PLAYER" is inside it. PlayerPee hides
 * the button, plays a sound, shows particles and counts a Peeing item. After 2.48 seconds
 * StopPeeing hides the particles and completes the mission.
 */
using System.Collections;
using UnityEngine;

public class Pee : MonoBehaviour
{
	public GameObject peeButton;

	public GameObject peeParticles;

	private void OnTriggerEnter(Collider other)
	{
		if (other.transform.name == "PLAYER")
		{
			this.peeButton.SetActive(true);
		}
	}
	private void OnTriggerExit(Collider other)
	{
		if (other.transform.name == "PLAYER")
		{
			this.peeButton.SetActive(false);
		}
	}
	public void PlayerPee()
	{
		this.peeButton.SetActive(false);
		AudioM.PlaySound("pee");
		this.peeParticles.SetActive(true);
		MainConroller.Instance.taskController.IncrementItem(ItemType.Peeing);
		StartCoroutine(this.StopPeeing());
	}
	private IEnumerator StopPeeing()
	{
		yield return new WaitForSeconds(2.48f);
		this.peeParticles.SetActive(false);
		MainConroller.Instance.taskController.CompleteMission();
	}
}
