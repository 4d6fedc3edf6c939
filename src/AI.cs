/*
 * Moves a pedestrian along a graph of "Node"-tagged waypoints. At start it picks a node near its
 * position, then each physics step turns toward the current node and walks forward until it is
 * within a randomly drawn arrival distance. On arrival it picks a random neighbour from that
 * node's Waypoint list. Action nodes pause it for five seconds. The first node and position are
 * remembered, so Activate can put a reactivated pedestrian back where it first started.
 */
using System;
using System.Collections;
using UnityEngine;

public class AI : MonoBehaviour
{
	public GameObject ragdoll;
	private GameObject[] possibleNodes;

	public GameObject curNode;

	public int stateAnim;

	public string Action;

	private GameObject tempNode;

	public string Walk;

	public string Run;

	private Transform exitTransform;

	public float speed;

	public float damping;

	public bool doesAnimations;

	private float distMoveToS;

	/// <summary>
	/// Arrival radii: one is drawn at start and again after each action, so pedestrians stop 0.2 to
	/// 0.8 units short of a node instead of all reaching the same point.
	/// </summary>
	private float[] randDistNode;

	private GameObject preNode;

	private GameObject newNode;

	public bool doesActions;

	public bool dontBackTrack;

	public GameObject exitObj;

	private bool exit;

	private Animator animator;

	private Vector3 tempPos;

	private Transform myTr;

	private float randomDistCur;
	public AI()
	{
		Action = "Idle_Combat_Shoulders";
		Walk = "Move_Walk225";
		Run = "Move_Sprint450";
		speed = 0.04f;
		damping = 6f;
		doesAnimations = true;
		distMoveToS = 9f;
		randDistNode = new float[]
		{
			0.2f,
			0.4f,
			0.6f,
			0.8f
		};
	}
	private void Start()
	{
		this.StartC();
	}
	private void StartC()
	{
		// A non-null tempNode means setup already ran, so repeat calls keep the original start
		// node and position.
		if (tempNode != null)
		{
			return;
		}
		tempPos = base.transform.position;
		myTr = base.transform;
		exitTransform = exitObj != null ? exitObj.transform : null;
		exit = false;
		if (tempNode == null)
		{
			curNode = FindStartNode();
		}
		tempNode = curNode;
		if (curNode == null)
		{
			Debug.LogError("curNode==NULL");
		}
		animator = base.GetComponent<Animator>();
		randomDistCur = this.randDistNode[UnityEngine.Random.Range(0, this.randDistNode.Length)];
	}
	public void Activate()
	{
		if (base.gameObject.activeSelf)
		{
			return;
		}
		distMoveToS = 9f;
		if (tempNode != null)
		{
			curNode = tempNode;
			base.transform.position = tempPos;
		}
		else
		{
			this.StartC();
		}
		base.gameObject.SetActive(true);
	}
	public void DeActivate()
	{
		base.gameObject.SetActive(false);
	}
	public void FixedUpdate()
	{
		if (doesAnimations)
		{
			// Only exactly 0 (paused) and exactly 1 (resumed after an action) switch the animator;
			// the default 0.04 matches neither branch.
			if (speed == 0f)
			{
				if (curNode != exitObj)
				{
					animator.speed = 1f;
					animator.SetInteger("switch", 0);
				}
			}
			else if (speed == 1f)
			{
				if (curNode != exitObj)
				{
					animator.speed = 0.7f;
					animator.SetInteger("switch", 1);
				}
			}
			else if (speed >= 6f)
			{
			}
		}
		if (curNode == null)
		{
			curNode = tempNode;
		}
		Quaternion rot = Quaternion.LookRotation(curNode.transform.position - myTr.position);
		myTr.rotation = Quaternion.Slerp(myTr.rotation, rot, Time.deltaTime * damping);
		if (Vector3.Distance(curNode.transform.position, myTr.position) > randomDistCur)
		{
			if (curNode != exitObj)
			{
				myTr.Translate(Vector3.forward * speed * Time.deltaTime);
			}
			else if (Vector3.Distance(myTr.position, exitTransform.position) < distMoveToS)
			{
				animator.speed = 1f;
				speed = 2f;
				myTr.Translate(Vector3.forward * speed * Time.deltaTime);
				animator.SetInteger("switch", 1);
				stateAnim = 1;
				// Raising the threshold from 9 to 30 keeps it running once started instead of
				// stopping at the edge; Activate resets it to 9.
				distMoveToS = 30f;
			}
			else
			{
				stateAnim = 0;
				animator.SetInteger("switch", 0);
			}
		}
		else
		{
			// The pause coroutine only sets speed to 0; the next node is still chosen on this same
			// step.
			if (doesActions && curNode.GetComponent<Waypoint>().actionNode)
			{
				StartCoroutine(DoAction());
			}
			curNode = FindNewNode();
			newNode = null;
		}
		if (curNode == null)
		{
			return;
		}
	}
	/// <summary>
	/// Makes up to 10 random draws; with dontBackTrack set, a draw equal to the previous node is
	/// rejected. If every draw is rejected it returns null, and FixedUpdate then falls back to
	/// tempNode. newNode must be null on entry, which is why FixedUpdate clears it after each call.
	/// </summary>
	public GameObject FindNewNode()
	{
		int maxTry = 10;
		possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;
		while (newNode == null && maxTry-- > 0)
		{
			newNode = possibleNodes[UnityEngine.Random.Range(0, possibleNodes.Length)];
			if (dontBackTrack && newNode == preNode)
			{
				newNode = null;
			}
		}
		preNode = curNode;
		return newNode;
	}
	/// <summary>
	/// Returns the nearest node, as the limit is lowered to each node found; with no node at all it
	/// returns this pedestrian's own object.
	/// </summary>
	public GameObject FindStartNode()
	{
		GameObject result = base.gameObject;
		GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
		float minDist = Mathf.Infinity;
		Vector3 position = base.transform.position;
		for (int i = 0; i < nodes.Length; i++)
		{
			float dist = Vector3.Distance(nodes[i].transform.position, position);
			if (dist < minDist)
			{
				result = nodes[i];
				minDist = dist;
			}
		}
		return result;
	}
	private IEnumerator DoAction()
	{
		speed = 0f;
		randomDistCur = this.randDistNode[UnityEngine.Random.Range(0, this.randDistNode.Length)];
		// Integer Random.Range(5, 5) yields 5, so the pause is always five seconds.
		yield return new WaitForSeconds(UnityEngine.Random.Range(5, 5));
		speed = 1f;
	}
}
