/*
 * Workflow step that shows one interstitial ad and then leaves the workflow. Work registers result
 * and close callbacks with ZaldetroAdService and requests the ad; a not-ready ad, a failed show or
 * the ad's close each lead to ExitInterstitialWorkflow, which runs the caller's callback, clears
 * the registration and calls WorkflowManager.Instance.Exit.
 */
using UnityEngine;

public class EsiInterstitialAdWorkflow : Workflow
{
    private DelegateFunc.call call;

    public EsiInterstitialAdWorkflow(DelegateFunc.call _call)
    {
        call = _call;
    }

    public override void Work()
    {
        base.Work();

        ShowEsiInterstitialAd();
    }

    public void ShowEsiInterstitialAd()
    {
        ZaldetroAdService.Instance.SetShowInterstitialAdCallback(OnShowInterstitialAdResult, OnShowInterstitialAdClose);

        if (ZaldetroAdService.Instance.ShowInterstitialAdRequest() == false)
        {
            ExitInterstitialWorkflow();
        }
    }

    private void OnShowInterstitialAdResult(bool result)
    {
        Debug.Log("EsiInterstitialAdWorkflow: OnShowInterstitialAdResult: " + result.ToString());
        // A successful show does not exit; the workflow waits for the close event instead.
        if (result == false)
        {
            ExitInterstitialWorkflow();
        }
    }

    private void OnShowInterstitialAdClose()
    {
        Debug.Log("EsiInterstitialAdWorkflow: OnShowInterstitialAdClose");
        ExitInterstitialWorkflow();
    }

    private void ExitInterstitialWorkflow()
    {
        if (call != null)
        {
            call();
        }
        ZaldetroAdService.Instance.SetShowInterstitialAdCallback(null, null);
        WorkflowManager.Instance.Exit();
    }
}
