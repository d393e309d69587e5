/*
 * Sets the icons of one step on a stage progress bar: a check mark for steps before the current
 * one, a marker on the current step, and boss, rifle or roulette markers chosen by exact type
 * strings.
 */
using UnityEngine;
using DG.Tweening;

public class StageStepFill : MonoBehaviour
{
	public GameObject checkT;
	public GameObject bossT;
	public GameObject currentT;
	public GameObject rifleT;
	public GameObject rouletteT;

	public void Setup(int index, int current, string targetType, string shootingType, bool ani = false)
	{
        checkT.SetActive(index < current);

		bossT.SetActive(targetType == "Boss");

		currentT.SetActive(index == current);

        rifleT.SetActive(shootingType == "Rifle");

		rouletteT.SetActive(targetType.Equals("Roulette"));

		// With ani, the current step also shows its check mark, overriding the index < current
		// rule, and pops it in from zero scale over 0.5 s with an overshooting ease.
		if(ani && index == current)
		{
			checkT.SetActive(true);
			checkT.transform.localScale = Vector3.zero;
			checkT.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
		}
	}
}
