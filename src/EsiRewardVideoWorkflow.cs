/*
 * Registers its callbacks with ZaldetroAdService before asking for a video, so events raised by
 * the show reach this instance. A not-ready video shows the not-ready notice when a GameManager
 * exists and exits at once; a failed show exits, a successful one waits for the close event, whose
 * rewarded flag decides the reported reaction.
 */
using UnityEngine;
/// <summary>
/// Workflow step that shows one rewarded video and reports Rewarded or Finished to the caller,
/// then exits.
/// </summary>
public class EsiRewardVideoWorkflow : Workflow
{
    private AdTypeService.call_RewardReaction call;

    private string placementKey = string.Empty;

    public EsiRewardVideoWorkflow(AdTypeService.call_RewardReaction _event, string _placementkey)
    {
        call = _event;
        placementKey = _placementkey;
    }

    public override void Work()
    {
        base.Work();

        ShowRewardVideo();
    }   

    private void ShowRewardVideo()
    {
        ZaldetroAdService.Instance.SetShowRewardVideoCallback(OnShowRewardVideoResult, OnShowRewardVideoClose);
        if (ZaldetroAdService.Instance.ShowRewardVideoRequest(placementKey) == false)
        {
            if (GameManager.Instance != null)
            {
                GameManager.Instance.UI.ShowAdIsNotReady();
            }
            ExitEsiRewardVideoWorkflow();
        }
    }

    private void OnShowRewardVideoResult(bool result)
    {
        Debug.Log("EsiRewardVideoWorkflow: OnShowRewardVideoResult: " + result.ToString());
        if (result == false)
        {
            ExitEsiRewardVideoWorkflow();
        }
    }

    private void OnShowRewardVideoClose(bool reward)
    {
        Debug.Log("EsiRewardVideoWorkflow: OnShowRewardVideoClose: " + reward.ToString());
        ExitEsiRewardVideoWorkflow(reward);
    }

    /// <summary>
    /// The reward defaults to false, so every exit except a rewarded close reports Finished.
    /// </summary>
    private void ExitEsiRewardVideoWorkflow(bool reward = false)
    {
        var reaction = reward ? AdTypeService.RewardReaction.RewardReaction_Rewarded : AdTypeService.RewardReaction.RewardReaction_Finished;
        if (call != null)
        {
            call(reaction);
        }
        // Clearing the registration after the caller is notified means a close arriving after a
        // failed show finds no callback, so the caller is told once and Exit runs once.
        ZaldetroAdService.Instance.SetShowRewardVideoCallback(null, null);
        WorkflowManager.Instance.Exit();
    }
}
