/*
 * Handlers for a test panel's buttons and toggles. They open the panel only in test mode, reset
 * stage progress, add gold, switch ads and a UI root on or off, and forward popups to a TestPopup.
 * Most handlers skip their work when a referenced Inspector object is null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using lorveVel;

public class TestFrame : MonoBehaviour
{
    public GameObject testPanel = null;
    public Toggle toggleAd = null;
    public Toggle toggleUi = null;
    public GameObject objectUI = null;
    public TestPopup testPopup = null;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnClickButtonTest()
    {
        // The panel opens only when it is not already showing, and the ad toggle is synced to the
        // service's current state each time it opens.
        if (TestService.Instance.IsTestMode && testPanel != null && !testPanel.activeSelf)
        {
            testPanel.SetActive(true);
            InitToggleAdOnOff();
        }
    }

    public void OnClickButtonClose()
    {
        if (testPanel != null)
        {
            testPanel.SetActive(false);
        }
    }

    public void OnClickButtonResetStage()
    {
        const int stage = 1;
        // Scene and rank stage are both set to 1, on StageManager and in LocalFile, before Replay
        // is called.
        Singleton<StageManager>.Instance.SceneStage = stage;
        LocalFile.Instance.UpdateSceneStage(stage);
        Singleton<StageManager>.Instance.RankStage = stage;
        LocalFile.Instance.UpdateRankStage(stage);

        GameManager.Instance.Replay();
    }

    public void OnClickButtonPlus100Gold()
    {
        // The new total is the saved gold plus 100, passed to SetCoins as an absolute value; for
        // example 250 saved gold becomes 350.
        GameManager.Instance.UI.SetCoins(LocalFile.Instance.GameOptionData.gold + 100);
    }

    public void InitToggleAdOnOff()
    {
        if (toggleAd != null)
        {
            toggleAd.isOn = TestService.Instance.ISAdActive;
        }
    }
    
    public void OnToggleAdOnOff()
    {
        if (toggleAd != null)
        {
            TestService.Instance.ISAdActive = toggleAd.isOn;
            // The banner is requested after every change, whether ads were switched on or off.
            AdMobService.Instance.ShowBanner();
        }
    }

    public void InitToggleUiOnOff()
    {
        if (toggleUi != null && objectUI != null)
        {
            // This reads the toggle's state from the UI root, the opposite direction from
            // OnToggleUiOnOff.
            toggleUi.isOn = objectUI.activeSelf;
        }
    }

    public void OnToggleUiOnOff()
    {
        if (toggleUi != null && objectUI != null)
        {
            objectUI.SetActive(toggleUi.isOn);
        }
    }

    public void OpenPopup(string description, Action callback = null)
    {
        if (testPopup != null)
        {
            testPopup.OpenPopup(description, callback);
        }
    }
}
