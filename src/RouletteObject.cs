/*
 * A roulette target that shows a point value in a TextMesh. Awake sets health to 1 so the target
 * counts as live. Damage of any amount pays out the shown points, zeroes the text and sets health
 * to 0. It then asks RouletteStage to check whether every target is done.
 */
using UnityEngine;

public class RouletteObject : StaticObject
{
	public TextMesh pointText;

    void Awake()
    {
		health = 1;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	public void SetPointText(string point)
	{
		if (pointText != null)
		{
			pointText.text = point;
		}

	}

	public override void OnTriggerHit(GameUtil.HitData hit)
	{
		base.OnTriggerHit(hit);
	}

	public override bool CalculateDamage(int damage)
	{
		RewardPoint();

		OnRewarded();

		return true;
	}

	void RewardPoint()
	{
		if(pointText != null)
		{
			// Points come from the text set by RouletteStage, and the text is zeroed after paying,
			// so a target pays only once.
			int point = int.Parse(pointText.text);
			if(point > 0)
			{
				if(GameSound.Instance != null)
				{
					GameSound.Instance.PlaySoundRouletteHit();
				}

				if(RouletteStage.Instance != null)
				{
					RouletteStage.Instance.CreateCoinEffect(point);
				}

				pointText.text = 0.ToString();
			}
		}
	}

	void OnRewarded()
	{
		health = 0;

		if(RouletteStage.Instance != null)
		{
			RouletteStage.Instance.CheckGameFinished();
		}
	}
}
