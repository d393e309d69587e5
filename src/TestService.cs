/*
 * Holds test-mode and ad-active flags in one lazily created shared object and stands in for a
 * rewarded ad with a test popup. InitTest applies its argument only on its first call, though the
 * IsTestMode setter can still change the flag later; OpenRewardedPopup keeps one callback,
 * replacing any earlier one, and the popup's okay handler reports Rewarded to it.
 */
using UnityEngine;

// 테스트용 코드 모음
public class TestService
{
    private static TestService _instance;

    private bool initTest = true;
    private bool isTestMode = false;
    private bool isAdActive = true;
    public static TestService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TestService();
            }

            return _instance;
        }
    }

    public void InitTest(bool isTest)
    {
        if (initTest)
        {
            isTestMode = isTest;
            initTest = false;
        }
    }

    public bool IsTestMode
    {
        get
        {
            return isTestMode;
        }
        set
        {
            isTestMode = value;
        }
    }

    public bool ISAdActive
    {
        get
        {
            return isAdActive;
        }
        set
        {
            isAdActive = value;
        }
    }
    private AdTypeService.call_RewardReaction rewardedCallback = null;
    public void OpenRewardedPopup(AdTypeService.call_RewardReaction callback)
    {
        rewardedCallback = callback;
        GameManager.Instance.UI.testFrame.OpenPopup("Reward AD View", OnRewardedPopupOkay);
    }

    public void OnRewardedPopupOkay()
    {
        // The callback is kept after use, so each further okay call reports Rewarded again.
        if (rewardedCallback != null)
        {
            rewardedCallback(AdTypeService.RewardReaction.RewardReaction_Rewarded);
        }
    }
}
