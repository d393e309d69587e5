/*
 * Walks an NPC along waypoint transforms on the ground plane. Each frame, unless paused, in the
 * last direct or stopped, it turns toward the current waypoint at rotationSpeed degrees per
 * second. It also moves forward at the NPC's speed until it is within stopDistance horizontally.
 * It then advances to the next waypoint, wrapping to the first when loop is set, or stopping for
 * good.
 */
using UnityEngine;

public class MovePath : MonoBehaviour {

	[Header ( "회전 속도" )]
	public float rotationSpeed = 1.0f;
	[Header ( "이동 패스" )]
	public Transform[] t;
	[Header ( "패스 전환 거리" )]
	public float stopDistance;
	[Header ( "반복" )]
	public bool loop = true;

	int index = 0;

	bool reachedDestination = false;
	
	Vector3 destination = Vector3.zero;
	Vector3 velocity = Vector3.zero;
	Vector3 lastPostition = Vector3.zero;

	bool isStop = false;


	// Use this for initialization
	void Start () 
	{
		SetDestination(t[index].position);
	}

	void SetDestination(Vector3 v)
	{
		destination = v;

		reachedDestination = false;
	}


	// Update is called once per frame
	void Update () 
	{
		if (GameManager.Instance.Paused == true)
		{
			return;
		}

		if (DirectManager.Instance.IsLastDirect)
		{
			return;
		}

		if(isStop)
		{
			return;
		}

		// Arrival is only flagged in one frame, and the next waypoint is taken in the following
		// frame.
		if(reachedDestination)
		{
			Next();

			if(index == -1)
			{
				isStop = true;

				return;
			}

			SetDestination(t[index].position);
		}

		if (this.transform.position != destination)
		{
			Vector3 delta = destination - this.transform.position;
			// Height is ignored, so only horizontal distance counts toward arrival.
			delta.y = 0f;

			if (delta.magnitude >= stopDistance)
			{
				reachedDestination = false;

				Quaternion rotation = Quaternion.LookRotation(delta);
				this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, rotation, rotationSpeed * Time.deltaTime);
				// Movement follows the current facing, so a low rotationSpeed makes the NPC curve
				// wide toward the target.
				this.transform.Translate(Vector3.forward * this.GetComponent<NPC>().speed * Time.deltaTime);
			}
			else
			{
				reachedDestination = true;
			}
		}
	}

	void Next()
	{
		++index;
		if (index >= t.Length)
		{
			if (loop == true)
			{
				index = 0;
			}
			else
			{
				// With three waypoints and no loop, the index goes 0, 1, 2 and then -1, which
				// stops the walk.
				index = -1;
			}
		}
	}
}
