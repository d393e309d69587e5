/*
 * An explosive scene object. The first trigger hit while the object is active starts a countdown,
 * and the exploding flag makes later hits do nothing. During the countdown the blink mesh flashes,
 * scaled by the damage radius. Afterwards the mesh is hidden and the explosion effect plays. After
 * damageDelay, GameManager applies radius damage and the object deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveObject : StaticObject
{
	public int damage;
	public float damageDelay = 0f;
	public float damageRadius;
	public Vector3 effectOffset;
	public float explosiveDelay;
	public DynamiteBlink dynamiteBlink;
	public bool damageNPC;
	bool exploding;


	override public void OnTriggerHit(GameUtil.HitData hit)
	{
		if(this.gameObject.activeSelf == false || exploding)
		{
			return;
		}

		// The first hit starts the countdown; later hits while it runs change nothing.
		exploding = true;
		StartCoroutine(DelayAction(explosiveDelay));
	}

	IEnumerator DelayAction(float time)
	{
		if (time > 0)
		{
			if (dynamiteBlink != null)
			{
				dynamiteBlink.transform.localScale = new Vector3(damageRadius, damageRadius, damageRadius);
				dynamiteBlink.On(time);

				yield return new WaitForSeconds(time);
			}
		}
		else
		{
			// The no-delay explosion sound plays only when explosiveDelay is zero or negative.
			GameSound.Instance.PlaySoundExplosionNodelay();
		}

		this.GetComponentInChildren<MeshRenderer>().enabled = false;

		GameEffect.Instance.PlayCFXR_ExplosionEffect(this.transform, damageRadius, effectOffset);

		// Damage runs as a separate coroutine so that damageDelay counts from the moment the
		// explosion effect starts.
		StartCoroutine(RunDamage());

		yield return null;
	}

	IEnumerator RunDamage()
	{
		yield return new WaitForSeconds(damageDelay);

		GameManager.Instance.ExplosionDamage(this, this.transform.position, damageRadius, damage, damageNPC);

		this.gameObject.SetActive(false);
	}

	public override void OnValidate()
	{
	}

	void OnDrawGizmosSelected() {
	}
}
