/*
 * A trigger zone that ends an enemy's climb. When a collider tagged ActorPart belonging to a live,
 * climbing Enemy enters, the enemy is recorded and a coroutine finishes its climb. The coroutine
 * restores the enemy's start yaw and plays ClimbingEnd with root motion. After that clip's length
 * it starts either a stand attack or Actor.OnMoveAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoalObj : MonoBehaviour
{
	List<Enemy> listEnemy = new List<Enemy>();

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("ActorPart"))
		{
			Enemy enemy = other.GetComponentInParent<Enemy>();
			if(enemy == null)
			{
				return;
			}

			// The shown code never clears listEnemy, so an enemy is handled once per zone even
			// when several of its body parts enter.
			if (listEnemy.Contains(enemy))
			{
				return;
			}

			if(enemy.IsLive == false)
			{
				return;
			}

			if (enemy.climbing == false)
			{
				return;
			}

			listEnemy.Add(enemy);
			StartCoroutine(RunEnemyStandup(enemy));
		}

	}

	IEnumerator RunEnemyStandup(Enemy enemy)
	{
		enemy.climbing = false;
		enemy.transform.rotation = Quaternion.identity;
		enemy.transform.rotation = Quaternion.Euler(0f, enemy.startRotationY, 0f);

		enemy.animator.applyRootMotion = true;
		enemy.animator.CrossFade("ClimbingEnd", 0.001f, 0);


		float waitTime = 0f;

		AnimationClip[] clips = enemy.animator.runtimeAnimatorController.animationClips;
		for(int i = 0; i < clips.Length; i ++)
		{
			string name = clips[i].name;

			// waitTime stays 0 if the controller has no ClimbingEnd clip.
			if(name == "ClimbingEnd")
			{
				waitTime = clips[i].length;
			}
		}

	
		yield return new WaitForSeconds(waitTime);

		if (enemy.climbingStandAttack)
		{
			// Stand attackers are first stepped half a unit forward.
			enemy.transform.position += enemy.transform.forward * 0.5f;
			enemy.OnStandAttack();
		}
		else
		{
			Actor.OnMoveAttack(enemy);
		}
	}
}
