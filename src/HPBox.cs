/*
 * A destructible box with a health pool. Start stores the starting health as the maximum and
 * attaches a disabled red outline covering all child renderers. Each hit lowers health; at zero or
 * below the box is destroyed. Otherwise the hit creates the screen-space health bar on first use,
 * sets its fill, plays a hit effect and restarts a short outline flash. Update keeps the bar above
 * the box, pins it while aiming, and removes it when the game finishes or during the last direct.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EPOOutline;

public class HPBox : MonoBehaviour
{
	private HPBoxBarUI barInst;
	public int health = 10;
	private int maxHealth;
	private Outlinable outlinable;
	private Coroutine damageOutlinableCoroutine;

	void Start()
	{
		maxHealth = health;

		outlinable = this.gameObject.AddComponent<Outlinable>();
		outlinable.OutlineParameters.Color = Color.red;

		Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
		for(int i = 0; i < renderers.Length; i ++)
		{
			outlinable.OutlineTargets.Add(new OutlineTarget(renderers[i], 0));
		}

		outlinable.enabled = false;
	}

	public void CalculateDamage(Actor owner, int damage)
	{
		GameSound.Instance.PlaySoundBoxHit();

		// The direction points from the box toward the attacker, and the hit and destroy effects
		// are offset 1.5 units along it.
		Vector3 damageDir = (owner.transform.position - this.transform.position);
		damageDir.Normalize();

		health -= damage;

		if(health <= 0)
		{
			HPBoxDestory(damageDir);

			return;
		}


		if (barInst == null)
		{
			GameObject objInst = Instantiate(GameManager.Instance.UI.hpboxBarPrefab, GameManager.Instance.UI.canvas);
			barInst = objInst.GetComponent<HPBoxBarUI>();
		}

		// The float cast keeps the fraction from being truncated by integer division: 7 of 10
		// health gives 0.7.
		barInst.SetValue((float)health / maxHealth);

		GameEffect.Instance.PlayHPBoxHitEffect(this.transform, 0f, damageDir * 1.5f);
		// A running flash is stopped first so that two coroutines never change DilateShift at
		// once.
		if(damageOutlinableCoroutine != null)
		{
			StopCoroutine(damageOutlinableCoroutine);
		}

		damageOutlinableCoroutine = StartCoroutine(RunDamageOutlinable());
	}

	void Update()
	{
		if (barInst != null)
		{
			if (DirectManager.Instance.IsLastDirect)
			{
				Destroy(barInst.gameObject);

				return;
			}

			if (GameManager.Instance.IsGameFinished)
			{
				Destroy(barInst.gameObject);

				return;
			}

			if (GameManager.Instance.gameController.scopeActionManager.IsAim)
			{
				barInst.GetComponent<RectTransform>().localPosition = new Vector3(0f, 400f, 0f);
			}
			else
			{
				// The bar sits at the screen point 2 units above the box's pivot.
				Vector2 screenPosiiton = Camera.main.WorldToScreenPoint(this.transform.position + new Vector3(0f, 2f, 0f));
				barInst.transform.position = screenPosiiton;
			}
		}
	}

	public void HPBoxDestory(Vector3 offset)
	{
		if (barInst)
		{
			Destroy(barInst.gameObject);
		}

		// The box is deactivated before the game-end rule is checked.
		this.gameObject.SetActive(false);

		GameSound.Instance.PlaySoundBoxDestroy();

		GameEffect.Instance.PlayHPBoxDestroyEffect(this.transform, 0f, offset * 1.5f);

		GameManager.Instance.CheckGameEndRule(GameManager.GameEndRuleType.HitBoxAllDestroy);
	}


	private IEnumerator RunDamageOutlinable()
	{
		outlinable.enabled = true;

		outlinable.OutlineParameters.BlurShift = 0;
		outlinable.OutlineParameters.DilateShift = 1;

		// DilateShift falls by 6 per second, so a flash starting at 1 lasts about a sixth of a
		// second.
		while (outlinable.OutlineParameters.DilateShift > 0)
		{
			outlinable.OutlineParameters.DilateShift -= Time.deltaTime * 6f;

			yield return null;
		}

		outlinable.OutlineParameters.DilateShift = 0;

		outlinable.enabled = false;
	}
}
