/*
 * Handles the player's trigger contacts. Moving cars, active cop cars and active military cars
 * knock the player into a ragdoll, push them away, spawn an explosion and cost health. After half
 * a second ReturnControl restores the controller and stands the player upright. Tagged dynamic
 * props get a Rigidbody if needed, are pushed and are scored; cars tagged "Car" are set on fire
 * and scored without harming the player. Each tag test is a separate if.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerCollider : MonoBehaviour
{
	public GameObject explosionPrefab;

	public Transform playerTransform;

	public Quaternion initialRotation;

	public Rigidbody PlayerRB;

	public ObjectPhysics objphys;

	public AudioClip deathA;

	public float pushPower = 2f;

	public ItemInfo hittedItem;
	private void Start()
	{
		this.initialRotation = MainConroller.Instance.player.transform.rotation;
	}
	private void OnTriggerEnter(Collider other)
	{
		// Only a car with speed above 0 hurts the player; a stopped car is ignored.
		if (other.transform.tag == "CarAttack" && other.GetComponentInParent<CarAI>() != null && other.GetComponentInParent<CarAI>().speed > 0f)
		{
			other.GetComponentInParent<CarAI>().FireStop(10f);
			other.GetComponentInParent<CarAI>().StopAndGo(10f);
			this.SetGoatRagdoll(true);
			// Push direction is the unit vector away from the car plus a quarter up, times 400; a
			// car straight behind gives 400 horizontally and 100 upward.
			this.PlayerRB.AddForce((Vector3.Normalize(base.transform.position - other.transform.position) + Vector3.up / 4f) * 400f);
			UnityEngine.Object.Instantiate(this.explosionPrefab, other.transform.position + Vector3.forward * 2f, base.transform.rotation);
			Control.control.dalayedGameOver = 1f;
			Control.AddHP(-10);
			// The coroutine only starts here and waits 0.5 s, so the lines below run first; the
			// two AddHP calls cost 20 health in total.
			base.StartCoroutine(this.ReturnControl());
			Control.control.dalayedGameOver = 0f;
			Control.AddHP(-10);
			MainConroller.Instance.taskController.IncrementItem(ItemType.Car);
		}
		// Clearing isOn stops the same cop car hurting the player again; the two AddHP calls cost
		// 35 in total.
		if (other.transform.tag == "CarCop" && other.GetComponentInParent<CopCarAi>().isOn)
		{
			UnityEngine.Object.Instantiate(this.explosionPrefab, other.transform.position + Vector3.forward * 2f, base.transform.rotation);
			other.GetComponentInParent<CopCarAi>().Stop();
			other.GetComponentInParent<CopCarAi>().isOn = false;
			this.SetGoatRagdoll(true);
			this.PlayerRB.AddForce((Vector3.Normalize(base.transform.position - other.transform.position) + Vector3.up / 4f) * 250f);
			Control.control.dalayedGameOver = 1f;
			Control.AddHP(-25);
			base.StartCoroutine(this.ReturnControl());
			Control.control.dalayedGameOver = 0f;
			Control.AddHP(-10);
			MainConroller.Instance.taskController.IncrementItem(ItemType.CopCar);
		}
		// Military cars cost 50 health in total and count no task item.
		if (other.transform.tag == "CarMil" && other.GetComponentInParent<CopCarAi>().isOn)
		{
			UnityEngine.Object.Instantiate(this.explosionPrefab, other.transform.position + Vector3.forward * 2f, base.transform.rotation);
			other.GetComponentInParent<CopCarAi>().Stop();
			other.GetComponentInParent<CopCarAi>().isOn = false;
			this.SetGoatRagdoll(true);
			this.PlayerRB.AddForce((Vector3.Normalize(base.transform.position - other.transform.position) + Vector3.up / 4f) * 250f);
			Control.control.dalayedGameOver = 1f;
			Control.AddHP(-40);
			base.StartCoroutine(this.ReturnControl());
			Control.control.dalayedGameOver = 0f;
			Control.AddHP(-10);
		}
		if (other.transform.tag == "IsDynamic")
		{
			base.GetComponentInParent<AudioSource>().PlayOneShot(this.deathA);
			if (other.GetComponent<Rigidbody>() == null)
			{
				// Static props get a Rigidbody on first hit so their velocity can be set.
				other.gameObject.AddComponent<Rigidbody>();
			}
			Vector3 offset = other.transform.position - base.transform.position;
			// Velocity points away from the player at pushPower units per second, 2 by default.
			Vector3 velocity = offset.normalized * this.pushPower;
			other.GetComponent<Rigidbody>().velocity = velocity;
			this.hittedItem = other.gameObject.GetComponent<ItemInfo>();
			this.objphys.AddScores(this.hittedItem);
		}
		if (other.transform.tag == "Car")
		{
			if (other.GetComponentInParent<CarAI>() != null)
			{
				// Burning cars are skipped, so each car scores once until its fire state clears.
				if (!other.GetComponentInParent<CarAI>().onfire)
				{
					other.GetComponentInParent<CarAI>().FireStop(10f);
					base.GetComponentInParent<AudioSource>().PlayOneShot(this.deathA);
					other.GetComponentInParent<CarAI>().StopAndGo(10f);
					UnityEngine.Object.Instantiate(this.explosionPrefab, other.transform.position + Vector3.forward * 2f, base.transform.rotation);
					this.hittedItem = other.gameObject.GetComponent<ItemInfo>();
					this.objphys.AddScores(this.hittedItem);
				}
			}
			else if (other.GetComponentInParent<CopCarAi>() != null && other.GetComponentInParent<CopCarAi>().isOn)
			{
				UnityEngine.Object.Instantiate(this.explosionPrefab, other.transform.position + Vector3.forward * 2f, base.transform.rotation);
				other.GetComponentInParent<CopCarAi>().isOn = false;
				other.GetComponentInParent<CopCarAi>().Stop();
			}
		}
	}
	/// <summary>
	/// true hands the body to physics: gravity on, solid collider, non-kinematic, with the
	/// controller, audio and Char_TP disabled. false reverses all of this and straightens the
	/// player.
	/// </summary>
	private void SetGoatRagdoll(bool setRagdoll)
	{
		base.GetComponentInParent<Rigidbody>().useGravity = setRagdoll;
		base.GetComponentInParent<SphereCollider>().isTrigger = !setRagdoll;
		base.GetComponentInParent<Rigidbody>().isKinematic = !setRagdoll;
		base.GetComponentInParent<AudioSource>().enabled = !setRagdoll;
		base.GetComponentInParent<Char_TP>().enabled = !setRagdoll;
		base.GetComponentInParent<CharacterController>().enabled = !setRagdoll;
		if (!setRagdoll)
		{
			base.StartCoroutine(this.SetGoatOnFeet());
		}
	}
	private IEnumerator SetGoatOnFeet()
	{
		yield return null;
		// Keeps the current heading but restores the pitch and roll captured in Start, so the
		// player stands upright facing wherever they landed.
		this.playerTransform.eulerAngles = new Vector3(this.initialRotation.eulerAngles.x, this.playerTransform.eulerAngles.y, this.initialRotation.eulerAngles.z);
		yield break;
	}
	private IEnumerator ReturnControl()
	{
		yield return new WaitForSeconds(0.5f);
		this.SetGoatRagdoll(false);
		// Resets the time scale to normal speed.
		Time.timeScale = 1f;
		yield break;
	}
}
