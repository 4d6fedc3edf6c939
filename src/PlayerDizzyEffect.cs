/*
 * Toggles a dizzy state by enabling camera MotionBlur and player RandomMovement together.
 * TurnOnDizzyTimer applies it for a set time, and any HealthPack increment from the task
 * controller ends it. Components are cached in Awake, before Start subscribes.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerDizzyEffect : MonoBehaviour
{
	public int levelNumber;

	public GameObject mainCamera;

	public GameObject player;

	private MotionBlur blur;

	private RandomMovement randMovement;

	private void Awake()
	{
		this.blur = mainCamera.GetComponent<MotionBlur>();
		this.randMovement = player.GetComponent<RandomMovement>();
	}
	private void Start()
	{
		MainConroller.Instance.taskController.ItemIncremented += new Action<ItemType>(this.HealthPackOffsDizzy);
	}
	private void HealthPackOffsDizzy(ItemType obj)
	{
		if (obj == ItemType.HealthPack)
		{
			this.TurnOnDizzy(false);
		}
	}
	public void TurnOnDizzy(bool enable)
	{
		this.blur.enabled = enable;
		this.randMovement.enabled = enable;
	}
	public void TurnOnDizzyTimer(float seconds)
	{
		// Overlapping timers each switch the effect off at their own end, so an earlier timer ends
		// it while a later one is still running.
		base.StartCoroutine(this.DizzyTimer(seconds));
	}
	private IEnumerator DizzyTimer(float seconds)
	{
		this.TurnOnDizzy(true);
		yield return new WaitForSeconds(seconds);
		this.TurnOnDizzy(false);
		yield break;
	}
}
