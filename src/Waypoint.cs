/*
 * Marks one point in the pedestrian path graph. Awake hides its renderer and, unless manual is
 * set, fills possibleNodes by raycasting along its local axes within searchRange. The slots are
 * forward 0, back 1, right 2 and left 3, plus up 4 and down 5 for VertNode. Traffic nodes poll
 * their TrafficLight and copy its redLight flag. AI reads possibleNodes and actionNode when
 * choosing where to go next.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour
{
	public GameObject[] possibleNodes;

	public bool manual;

	public bool actionNode;

	public bool VertNode;

	public bool trafficNode;

	public GameObject trafficLight;

	public bool redLight;

	public float searchRange;

	public bool noCollisions;

	/// <summary>
	/// Copies the light's state, so the flag can lag behind the light by up to the 5-second polling
	/// interval.
	/// </summary>
	private void TrafficLightCheck()
	{
		if (trafficLight.GetComponent<TrafficLight>().redLight)
		{
			redLight = true;
		}
		if (!trafficLight.GetComponent<TrafficLight>().redLight)
		{
			redLight = false;
		}
	}
	private void Awake()
	{
		base.gameObject.GetComponent<Renderer>().enabled = false;
		if (this.trafficNode)
		{
			// First check after 1 second, then every 5 seconds.
			base.InvokeRepeating("TrafficLightCheck", 1f, 5f);
		}
		if (!this.manual)
		{
			Vector3 forward = base.transform.TransformDirection(Vector3.forward);
			Vector3 right = base.transform.TransformDirection(Vector3.right);
			Vector3 up = base.transform.TransformDirection(Vector3.up);
			RaycastHit raycastHit = default(RaycastHit);
			// Raycast reports only the first collider hit, so any non-Node collider in between
			// blocks the link.
			if (Physics.Raycast(base.transform.position, forward, out raycastHit, this.searchRange) && raycastHit.transform.gameObject.tag == "Node")
			{
				Debug.DrawLine(base.transform.position, raycastHit.point, Color.red);
				// Rays only overwrite slots that already exist. The array length set in the
				// inspector decides which directions are used: length 2 means only forward and
				// back. A slot whose ray finds no node keeps its inspector value.
				if (this.possibleNodes.Length > 0)
				{
					this.possibleNodes[0] = raycastHit.transform.gameObject;
				}
			}
			if (Physics.Raycast(base.transform.position, -forward, out raycastHit, this.searchRange) && raycastHit.transform.gameObject.tag == "Node")
			{
				Debug.DrawLine(base.transform.position, raycastHit.point, Color.red);
				if (this.possibleNodes.Length > 1)
				{
					this.possibleNodes[1] = raycastHit.transform.gameObject;
				}
			}
			if (Physics.Raycast(base.transform.position, right, out raycastHit, this.searchRange) && raycastHit.transform.gameObject.tag == "Node")
			{
				Debug.DrawLine(base.transform.position, raycastHit.point, Color.red);
				if (this.possibleNodes.Length > 2)
				{
					this.possibleNodes[2] = raycastHit.transform.gameObject;
				}
			}
			if (Physics.Raycast(base.transform.position, -right, out raycastHit, this.searchRange) && raycastHit.transform.gameObject.tag == "Node")
			{
				Debug.DrawLine(base.transform.position, raycastHit.point, Color.red);
				if (this.possibleNodes.Length > 3)
				{
					this.possibleNodes[3] = raycastHit.transform.gameObject;
				}
			}
			if (this.VertNode)
			{
				if (Physics.Raycast(base.transform.position, up, out raycastHit, this.searchRange) && raycastHit.transform.gameObject.tag == "Node")
				{
					Debug.DrawLine(base.transform.position, raycastHit.point, Color.red);
					if (this.possibleNodes.Length > 4)
					{
						this.possibleNodes[4] = raycastHit.transform.gameObject;
					}
				}
				if (Physics.Raycast(base.transform.position, -up, out raycastHit, this.searchRange) && raycastHit.transform.gameObject.tag == "Node")
				{
					Debug.DrawLine(base.transform.position, raycastHit.point, Color.red);
					if (this.possibleNodes.Length > 5)
					{
						this.possibleNodes[5] = raycastHit.transform.gameObject;
					}
				}
			}
		}
		// Only a node with a Rigidbody can have its collisions turned off; it is accessed only here.
		if (this.noCollisions && base.GetComponent<Rigidbody>() != null)
		{
			base.GetComponent<Rigidbody>().detectCollisions = false;
		}
	}
	public Waypoint()
	{
		searchRange = 10f;
		noCollisions = true;
	}
}
