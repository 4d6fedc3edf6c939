/*
 * Toggles a dizzy state by enabling camera MotionBlur and player RandomMovement together.
 * TurnOnDizzyTimer applies it for a set time, and any HealthPack increment from the task
 * controller ends it. Components are cached in Awake, before Start subscribes.
 */
using System.Collections;
using UnityEngine;

public class PlayerDizzyEffect : MonoBehaviour
{
	public int levelNumber;

	public GameObject mainCamera;

	public GameObject player;

	private MotionBlur blur;

	private RandomMovement randMovement;

	private int timers;

	private void Awake()
	{
		this.blur = mainCamera.GetComponent<MotionBlur>();
		this.randMovement = player.GetComponent<RandomMovement>();
	}
	private void Start()
	{
		MainConroller.Instance.taskController.ItemIncremented += this.HealthPackOffsDizzy;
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
		// Overlapping timers keep the effect on until the last of them ends.
		base.StartCoroutine(this.DizzyTimer(seconds));
	}
	private IEnumerator DizzyTimer(float seconds)
	{
		this.timers++;
		this.TurnOnDizzy(true);
		yield return new WaitForSeconds(seconds);
		if (--this.timers == 0)
		{
			this.TurnOnDizzy(false);
		}
		yield break;
	}
}
