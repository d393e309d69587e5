/*
 * Enemy behaviour scripts that each start one coroutine from OnStart. Each coroutine finds the
 * Enemy among this object's children and clears its climbing flag. Most also find the child
 * Animator and read clip lengths by clip name from its controller to time their waits. TaskType001
 * screams, plays a ladder-start clip with root motion, snaps the enemy to where the animated body
 * ended and sets climbing. TaskType002 and TaskType003 repeat throw or crouch cycles while the
 * enemy is alive. TaskType004 drifts the object forward and down with a swaying tilt until the
 * enemy dies, then hides its parachute.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Task : MonoBehaviour
{
	public abstract void OnStart();
}

public class TaskType001 : Task
{
	/// <summary>
	/// Clip lengths are in seconds and stay 0 if the controller has no clip with that name, which
	/// makes the matching wait zero.
	/// </summary>
	float zombieScreamTime;
	float startClimbingLadderTime;

	public override void OnStart()
	{
		StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		Enemy enemy = this.GetComponentInChildren<Enemy>();
		enemy.climbing = false;

		Animator animator = this.GetComponentInChildren<Animator>();

		AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
		for(int i = 0; i < clips.Length; i ++)
        {
			string name = clips[i].name;

			switch(name)
            {
				case "ZombieScream":
					{
						zombieScreamTime = clips[i].length;
					}
					break;

				case "StartClimbingLadder":
					{
						startClimbingLadderTime = clips[i].length;
					}
					break;
			}
        }

		// The state is played as "Scream", but its wait time comes from the clip named
		// "ZombieScream"; state names and clip names are looked up separately.
		animator.CrossFade("Scream", 0.25f);
		yield return new WaitForSeconds(zombieScreamTime);


		// Root motion is on so the ladder-start clip moves the model itself while it plays.
		animator.applyRootMotion = true;
		animator.CrossFade("StartClimbingLadder", 0.1f);

		yield return new WaitForSeconds(startClimbingLadderTime);

		animator.applyRootMotion = false;

		// Root motion is off now; one more frame passes before the body position is read.
		yield return null;

		// The enemy root jumps to where the animated body ended up, and the animator child is then
		// reset onto the root, so the model stays in place while the root catches up.
		enemy.transform.position = animator.bodyPosition;

		animator.transform.localPosition = Vector3.zero;
		animator.transform.localRotation = Quaternion.identity;

		enemy.transform.position += enemy.transform.forward * 0.75f;

		Vector3 angle = enemy.transform.rotation.eulerAngles;
		// For example, euler angles (0, 180, 0) become (-90, 0, 0).
		angle = new Vector3(angle.x - 90, angle.y - 180, angle.z);
		enemy.transform.rotation = Quaternion.Euler(angle);

		animator.Play("RunningClimbing");

		// GoalObj only accepts enemies whose climbing flag is set.
		enemy.climbing = true;
	}
}

public class TaskType002 : Task
{
	[Header("던지기 후 대기 시간.")]
	public float throwDelayTime = 0f;
	public GameObject throwPrefab;

	float throwAniTime;

	public override void OnStart()
	{
		StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		Enemy enemy = this.GetComponentInChildren<Enemy>();
		enemy.climbing = false;

		Animator animator = this.GetComponentInChildren<Animator>();

		AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
		for (int i = 0; i < clips.Length; i++)
		{
			string name = clips[i].name;

			switch (name)
			{
				case "ZombieAttack":
					{
						// If the controller has both clips, the one later in its clip list sets
						// the time.
						throwAniTime = clips[i].length;
					}
					break;

				case "Shooting Arrow":
					{
						throwAniTime = clips[i].length;
					}
					break;
			}
		}

		// Liveness is rechecked only after a full throw cycle, or after one paused frame.
		while (enemy.IsLive)
		{
			if (GameManager.Instance.Paused)
			{
				yield return null;
			}
			else
			{
				// The projectile rides in the left hand at 1/100 scale until it is released.
				GameObject go = Instantiate(throwPrefab, enemy.LeftHand);
				go.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

				animator.CrossFade("throw", 0.25f);

				// With a 1.2 s clip, the projectile is released after 0.6 s, the rest of the clip
				// takes another 0.6 s, and then throwDelayTime passes.
				yield return new WaitForSeconds(throwAniTime * 0.5f);

				// At mid-animation the projectile is detached into world space, restored to full
				// scale and aimed at the main camera if it has a ThrowSimulation.
				go.transform.SetParent(null);

				go.transform.localScale = Vector3.one;

				if (go.GetComponent<ThrowSimulation>() != null)
				{
					go.GetComponent<ThrowSimulation>().Run(Camera.main.transform);
				}

				yield return new WaitForSeconds(throwAniTime * 0.5f);

				yield return new WaitForSeconds(throwDelayTime);
			}
		}
	}
}

public class TaskType003 : Task
{
	[Header("애니메이션 전환 대기 시간.")]
	public float delayTime = 0f;


	float standingToCrouchedAniTime;
	float crouchToStandingAniTime;

	public override void OnStart()
	{
		StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		Enemy enemy = this.GetComponentInChildren<Enemy>();
		enemy.climbing = false;

		Animator animator = this.GetComponentInChildren<Animator>();

		AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;

		for (int i = 0; i < clips.Length; i++)
		{
			string name = clips[i].name;

			switch (name)
			{
				case "StandingToCrouched":
					{
						standingToCrouchedAniTime = clips[i].length;
					}
					break;
				case "CrouchToStanding":
					{
						crouchToStandingAniTime = clips[i].length;
					}
					break;
			}
		}

		// One cycle takes the crouch length plus delayTime plus the stand length, for example 1 +
		// 2 + 1 = 4 seconds.
		while(enemy.IsLive)
        {
			animator.CrossFade("StandingToCrouched", 0.25f);

			yield return new WaitForSeconds(standingToCrouchedAniTime);

			yield return new WaitForSeconds(delayTime);

			animator.CrossFade("CrouchToStanding", 0.25f);

			yield return new WaitForSeconds(crouchToStandingAniTime);
		}
	}
}

public class TaskType004 : Task
{
	[Header("speed")]
	public float speed = 1f;
	[Header("direction")]
	public float angle = 0f;
	[Header("vertical")]
	public float verticalAngle = 0f;
	[Header("vertical speed")]
	public float verticalSpeed = 0f;
	[Header("horizontal")]
	public float horizontalAngle = 0f;
	[Header("horizontal speed")]
	public float horizontalSpeed = 0f;
	[Header("gravity")]
	public float gravity = -9.8f;
	[Header("낙하산")]
	public GameObject parachute;

	public override void OnStart()
	{
		StartCoroutine(Run());   
	}

	IEnumerator Run()
	{
		Enemy enemy = this.GetComponentInChildren<Enemy>();
		enemy.climbing = false;

		while (enemy.IsLive)
		{
			Vector3 position = this.transform.position;
			// Gravity acts as a constant descent speed, not an acceleration: the default -9.8
			// lowers the object 9.8 units every second.
			position.y += gravity * Time.deltaTime;
			position += this.transform.forward * speed * Time.deltaTime;

			this.transform.position = position;

			// With verticalAngle 10 and verticalSpeed 2, the pitch swings between -10 and 10
			// degrees with a period of π seconds.
			float vertical = verticalAngle * Mathf.Sin(Time.time * verticalSpeed);
			float horizontal = horizontalAngle * Mathf.Sin(Time.time * horizontalSpeed);

			// The current yaw is kept, while pitch and roll are replaced by the sway values.
			this.transform.localRotation = Quaternion.Euler(vertical, this.transform.eulerAngles.y, horizontal);

			yield return null;
		}


		// Runs only after the enemy is no longer alive.
		parachute.SetActive(false);

	}
}
