/*
 * Hides its mesh at start; On toggles the mesh renderer every intervalTime seconds for the given
 * duration and hides it again at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DynamiteBlink : MonoBehaviour
{
	public float intervalTime = 0.3f;
	// Start is called before the first frame update
	void Start()
	{
		this.GetComponent<MeshRenderer>().enabled = false;
	}

	public void On(float time)
	{
		StartCoroutine(RunOn(time));
	}

	IEnumerator RunOn(float time)
	{
		float currentTime = 0f;
		float currentIntervalTime = 0f;

		while (true)
		{
			currentTime += Time.deltaTime;
			if(currentTime >= time)
			{
				break;
			}

			// With intervalTime 0.3 and a duration of 1 s, the mesh toggles at about 0.3, 0.6 and
			// 0.9 s and is hidden at 1 s; any time beyond the interval is dropped at each reset.
			currentIntervalTime += Time.deltaTime;
			if(currentIntervalTime >= intervalTime)
			{
				this.GetComponent<MeshRenderer>().enabled = !this.GetComponent<MeshRenderer>().enabled;

				currentIntervalTime = 0f;
			}

			yield return null;
		}

		this.GetComponent<MeshRenderer>().enabled = false;

		yield break;
	}
}
