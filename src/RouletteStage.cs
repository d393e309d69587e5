/*
 * Runs the roulette bonus stage as a static instance. Start plays the spin sound and picks one
 * comma-separated entry of roulettePoints at random. It assigns that entry's values to the targets
 * in order, padding with random values. Update spins the wheel about its local Y axis. The stage
 * finishes once no target is live or the shot count reaches the magazine size; finishing stops the
 * wheel and sound and reports a win to GameManager. Each payout launches a coin UI effect whose
 * callback adds the points to StageManager and counts up the gold text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteStage : MonoBehaviour
{
	/// <summary>
	/// Each Awake overwrites Instance, so the most recently awakened stage is the one targets
	/// report to.
	/// </summary>
	public static RouletteStage Instance;

	public Stage rouletteStage;

	public GameObject rouletteObject;
	public GameObject rouletteGoldUI;

	public RouletteObject[] rouletteTargets;

	public float rouletteSpeed = 100f;

	public string[] roulettePoints;
	List<string> pointsSelected = new List<string>();

	Coroutine coinCoroutine;

	int shotCount = 0;

	void Awake()
	{
		Instance = this;
	}

    // Start is called before the first frame update
    void Start()
    {
		PlaySoundRouletteSpin();

		InitRoulettePoints();

		InitRouletteTarget();
	}

	// Update is called once per frame
	void Update()
    {
		UpdateRoulette();
	}

	void UpdateRoulette()
	{
		// roulette
		if (rouletteObject != null)
		{
			Vector3 euler = rouletteObject.transform.localEulerAngles;
			euler.y += rouletteSpeed * Time.deltaTime;

			rouletteObject.transform.localEulerAngles = euler;
		}
	}

	void MakeDummyPoints()
    {
		if(rouletteTargets != null)
        {
			// Padding only appends: a configured list shorter than the target array is filled up,
			// and extra entries in a longer list go unused.
			while(pointsSelected.Count < rouletteTargets.Length)
            {
				// The integer overload of Random.Range excludes its maximum, so the padding values
				// run from 10 to 90 in steps of 10.
				int point = UnityEngine.Random.Range(1, 10) * 10;
				pointsSelected.Add(point.ToString());
			}
		}
    }

	string GetPointSelected(int index)
	{
		if(index < pointsSelected.Count)
		{
			return pointsSelected[index];
		}

		return "10";
	}

	void InitRoulettePoints()
	{
		pointsSelected.Clear();

		if (roulettePoints != null && roulettePoints.Length != 0)
		{
			// One entry is chosen at random and split on commas, so "10,20,50" gives the first
			// three targets 10, 20 and 50.
			string[] points = roulettePoints[UnityEngine.Random.Range(0, roulettePoints.Length)].Split(',');
			if (points != null && points.Length != 0)
			{
				pointsSelected.Clear();
				for(int i = 0; i < points.Length; i++)
				{
					pointsSelected.Add(points[i]);
				}
			}
		}

		MakeDummyPoints();
	}

	void InitRouletteTarget()
	{
		if(rouletteTargets != null)
		{
			for(int i = 0; i < rouletteTargets.Length; i ++)
			{
				string point = GetPointSelected(i);
				rouletteTargets[i].SetPointText(point);
			}
		}
	}

	public void CheckGameFinished()
	{
		// With no targets assigned, isClear stays true and the stage finishes immediately.
		bool isClear = true;
		if(rouletteTargets != null)
		{
			for(int i = 0; i < rouletteTargets.Length; i ++)
			{
				if (rouletteTargets[i].IsLive == true)
				{
					isClear = false;

					break;
				}
			}
		}

		if (isClear)
		{
			RouletteGameFinished();
		}
	}

	void RouletteGameFinished()
    {
		rouletteSpeed = 0f;

		StopSoundRouletteSpin();


		if (GameManager.Instance != null)
		{
			GameManager.Instance.GameFinished(true, 0f);
		}
	}

	public string GetRouletteStageName()
	{
		if (rouletteStage != null)
		{
			return rouletteStage.name;
		}

		return string.Empty;
	}

	public void CreateCoinEffect(int point)
	{
		GameObject obj = Instantiate(GameManager.Instance.UI.getCoinsPrefab, GameManager.Instance.UI.canvas);
		if (obj != null)
		{
			// The coins fly from this stage object's screen position to the gold emblem, not from
			// the target that was hit.
			Vector3 screenPosition = Camera.main.WorldToScreenPoint(this.transform.position);

			Vector3 emblemPosition = rouletteGoldUI.transform.position;

			obj.GetComponent<GetCoins>().Force(screenPosition, emblemPosition, point, new DelegateFunc.callParam02(AddRouletteCoins));
		}
	}

	/// <summary>
	/// A running count can be stopped safely because each call has already added its points to
	/// StageManager; the new count starts from the updated total.
	/// </summary>
	void AddRouletteCoins(int point)
	{
		if (coinCoroutine != null)
		{
			StopCoroutine(coinCoroutine);
		}

		coinCoroutine = StartCoroutine(RunAddCoins(point));
	}

	IEnumerator RunAddCoins(int point)
	{
		// The total is added at once, while the text counts up one point every 0.05 s, so 30
		// points take 1.5 seconds to display.
		int currentGold = Singleton<StageManager>.Instance.point;
		Singleton<StageManager>.Instance.point += point;
		Text goldText = rouletteGoldUI.GetComponentInChildren<Text>();
		if (goldText == null)
		{
			yield break;
		}

		while (point > 0)
		{
			--point;
			++currentGold;

			goldText.text = "+ " + currentGold.ToString();

			yield return new WaitForSeconds(0.05f);
		}
	}

	public void OnShotComplete()
	{
		shotCount ++;

		// The check uses equality, so only the shot that exactly reaches the magazine size ends
		// the stage.
		if(shotCount == WeaponManager.Instance.WeaponData.bulletPerMagazine)
        {
			RouletteGameFinished();
		}
	}

	void PlaySoundRouletteSpin()
    {
		if(GameSound.Instance != null)
        {
			GameSound.Instance.PlaySoundRouletteSpin();
        }
    }

	void StopSoundRouletteSpin()
	{
		if (GameSound.Instance != null)
		{
			GameSound.Instance.StopSoundRouletteSpin();
		}
	}

}
