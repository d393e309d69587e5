using UnityEngine;

/// <summary>
/// Stage progress bar of the intro: one StageStepFill a stage, for the block of stages that holds
/// the current rank.
/// </summary>
public class StageStep : MonoBehaviour
{
	public StageStepFill[] fills;

	public void Setup(int rank, int scene, bool ani)
	{
		int count = fills.Length;
		// Ranks 1 to 5 share the first block of five, 6 to 10 the next, and so on.
		int first = ((rank - 1) / count) * count + 1;
		int stageCount = TableManager.Instance.Stages.Count;

		for(int i = 0; i < count; i++)
		{
			int index = first + i;
			// The scene stage runs beside the rank and wraps back to 1 after the last table entry,
			// as GameManager.NextStage does.
			int key = ((scene - 1 + index - rank) % stageCount + stageCount) % stageCount + 1;

			string targetType = TableManager.Instance.GetStageTargetType(key);
			string shootingType = TableManager.Instance.GetStageShootingType(key);
			fills[i].Setup(index, rank, targetType, shootingType, ani);
		}
	}
}
