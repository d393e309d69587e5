/*
 * Walks an NPC once through waypoint transforms on the ground plane, turning toward each waypoint
 * at rotationSpeed degrees per second and moving at the NPC's speed. Movement pauses while the
 * game is paused or in the last direct. Unlike a looping path, it always stops after the last
 * waypoint and then plays animationName on the child Animator.
 */
using UnityEngine;

public class MovePathAnimation : MonoBehaviour 
{
	[Header ( "회전 속도" )]
	public float rotationSpeed = 1.0f;
	[Header ( "애니메이션" )]
	public string animationName = "";
	[Header ( "이동 패스" )]
	public Transform[] t;
	[Header ( "패스 전환 거리" )]
	public float stopDistance;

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

		if(reachedDestination)
		{
			Next();

			if(index == -1)
			{
				isStop = true;

				// The animation starts once, on the frame the path runs out, and isStop then keeps
				// Update idle.
				this.GetComponentInChildren<Animator>().Play ( animationName );

				return;
			}

			SetDestination(t[index].position);
		}

		if (this.transform.position != destination)
		{
			Vector3 delta = destination - this.transform.position;
			// Height is ignored, so arrival uses horizontal distance only.
			delta.y = 0f;

			if (delta.magnitude >= stopDistance)
			{
				reachedDestination = false;

				Quaternion rotation = Quaternion.LookRotation(delta);
				this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, rotation, rotationSpeed * Time.deltaTime);
				// Movement follows the current facing, so the NPC arcs toward each waypoint while
				// it turns.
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
			// There is no wrap, so with two waypoints the index goes 0, 1 and then -1.
			index = -1;
		}
	}
}
