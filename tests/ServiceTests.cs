/*
 * Drives the running game through the host's Launch, Play and Engine helpers and checks the
 * services around play: SDK start-up and per-stage reports, rewarded and interstitial ads, the
 * test panel, pause and saved options. Assertions read the shared output list, where Java calls,
 * scene loads and sounds appear as text lines, so the count of a line tells how often a thing
 * happened. Callbacks from the Java side reach the game only after Engine.Step or Engine.Run, so
 * several checks step the engine before asserting. The last tests drive the advert delegate, the
 * workflow queue and the update executor directly, with little scene set-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lorveVel;
using UnityEngine;
using UnityEngine.Audio;
using Zaldetro.Api;
using Xunit;

// J15 ads, J16 services, J17 test panel, J18 pause, J19 options; the rules they rest on.
public class ServiceTests : GameTest
{
    public ServiceTests()
    {
        // Unsets GAME_TEST before every test, because xUnit builds a new instance per test; a
        // plain Launch must then start outside test mode, which the Test-button test relies on.
        Environment.SetEnvironmentVariable("GAME_TEST", null);
    }

    /// <summary>
    /// Counts output lines that contain the text anywhere, so one substring can match several kinds
    /// of line; used to check that something happened exactly once or twice.
    /// </summary>
    int Count(string text) => output.Count(line => line.Contains(text));

    static float Mixer(string parameter)
    {
        // Reads the current value of an exposed parameter of the AudioMixer asset in Resources;
        // for the volume groups this is in decibels.
        Resources.Load<AudioMixer>("AudioMixer").GetFloat(parameter, out float value);
        return value;
    }

    // The intro of a stage with a bonus weapon shows the minigun button (GameUI.StartIntro).
    static void GiveBonusWeapon(GameManager game)
    {
        // Sets the first minigun data as the stage's bonus weapon and shows its button directly,
        // doing by hand what the intro does for such a stage.
        game.currentStage.weaponDataB = game.gameData.WeaponDatas.First(w => w is MinigunData);
        game.UI.SetMinigunButtonActive(true);
    }

    [Fact]
    public void ServicesStartOnceAndReportEachStageThroughTheBridge()
    {
        Launch();
        Play("tap TouchToPlay");
        // The first tap on TouchToPlay starts stage 1, reported as startLevel 1 through the Java
        // bridge; a won GameFinished reports finishLevel.
        Assert.Contains("java: getInstance startLevel 1", output);
        GameManager.Instance.GameFinished(true, 0f);
        Assert.Contains("java: getInstance finishLevel 1", output);

        // The first scene again: its ServiceManager starts nothing a second time.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.First);
        // Two seconds let the reloaded first scene go through loading and reach the stage scene
        // again before the next tap.
        Engine.Run(2f);
        Play("tap TouchToPlay");
        GameManager.Instance.GameFinished(false, 0f);

        // Two stage scenes were loaded and startLevel was sent for both plays, yet logging and the
        // Android listener were set up only once; a lost stage reports failLevel, and the executor
        // and the language survive the reload.
        Assert.Equal(2, Count("scene: Stages"));
        Assert.Equal(2, Count("java: getInstance startLevel 1"));
        Assert.Contains("java: getInstance failLevel 1", output);
        Assert.Equal(1, Count("java: com.zaldetro.common.BrabevoGamingSDKBridge setLogEnabled true"));
        Assert.Equal(1, Count("setAndroidListener com.zaldetro.common.AndroidListener"));
        Assert.True(InUpdateEventExecutor.IsActive());
        Assert.Equal("ChineseSimplified", LocalisationSystem.language);
    }

    [Fact]
    public void RewardedAdWithAdsOnShowsTheNotReadyTextThatFadesAndGrantsNothing()
    {
        Launch();
        GameManager game = GameManager.Instance;
        GiveBonusWeapon(game);

        // No video is ready here, so tapping the minigun shows the not-ready text at full alpha
        // and leaves the button in place.
        Play("tap Minigun", "wait 0.5");
        Assert.True(game.UI.adIsNotReady.gameObject.activeSelf);
        Assert.Equal(1f, game.UI.adIsNotReady.color.a);
        Assert.True(game.UI.minigunButton.gameObject.activeSelf);

        // The text has begun to fade by 1.3 s and is hidden by 1.8 s, and the main weapon is still
        // SVD, so nothing was granted.
        Play("wait 0.8");
        Assert.True(game.UI.adIsNotReady.color.a < 1f);
        Play("wait 0.5");
        Assert.False(game.UI.adIsNotReady.gameObject.activeSelf);
        Assert.Equal("SVD", WeaponManager.Instance.WeaponData.name);
    }

    [Fact]
    public void TestPanelOpensWithTheAdToggleAndItsButtonsWork()
    {
        LaunchInTestMode();
        GameManager game = GameManager.Instance;
        GiveBonusWeapon(game);

        // In test mode the Test button opens the panel, and the ad toggle starts on.
        Play("tap Test");
        TestFrame frame = game.UI.testFrame;
        Assert.True(frame.testPanel.activeSelf);
        Assert.True(frame.toggleAd.isOn);

        // One AddGold tap leaves 100 gold both on screen and in the saved options file, so the
        // change is written immediately.
        Play("tap AddGold");
        Assert.Equal("100", game.UI.goldText.text);
        Assert.Equal(100, Saved<GameOptionDatas>("GameOptionSettings.data").gold);

        Play("tap UIToggle");
        Assert.False(game.canvasBase.gameObject.activeSelf);
        Play("tap UIToggle");
        Assert.True(game.canvasBase.gameObject.activeSelf);

        // With the ad toggle off, the rewarded-ad path shows a test popup in place of a video;
        // until it is confirmed no not-ready text shows and the weapon stays SVD.
        Play("tap AdToggle", "tap CloseTest", "tap Minigun");
        Assert.False(TestService.Instance.ISAdActive);
        Assert.False(frame.testPanel.activeSelf);
        Assert.Equal("Reward AD View", frame.testPopup.textPopup.text);
        Assert.False(game.UI.adIsNotReady.gameObject.activeSelf);
        Assert.Equal("SVD", WeaponManager.Instance.WeaponData.name);
        // Confirming the popup closes it and hides the minigun button, the bonus having been
        // taken.
        Play("tap PopupOkay");
        Assert.False(frame.testPopup.gameObject.activeSelf);
        Assert.False(game.UI.minigunButton.gameObject.activeSelf);

        // With scene and rank stage both saved as 2, ResetStage reloads the stage scene and saves
        // the scene stage back to 1, so stage 00001 loads.
        LocalFile.Instance.UpdateSceneStage(2);
        LocalFile.Instance.UpdateRankStage(2);
        Play("tap Test", "tap ResetStage", "wait 2");
        Assert.Equal(2, Count("scene: Stages"));
        Assert.Equal(1, Saved<StageSaveDatas>("StageSaveDatas.data").sceneStage);
        Assert.Equal("00001", GameManager.Instance.currentStage.name);
    }

    [Fact]
    public void TestButtonOpensNothingWithoutTestModeOnlyTheFirstInitCountsAndThePopupCallsBackOnce()
    {
        Launch();
        TestFrame frame = GameManager.Instance.UI.testFrame;
        // A plain Launch is not in test mode, so the Test button opens nothing.
        Play("tap Test");
        Assert.False(frame.testPanel.activeSelf);

        // A later InitTest(true) leaves test mode off: only the first initialisation counts.
        TestService.Instance.InitTest(true);
        Assert.False(TestService.Instance.IsTestMode);

        int calls = 0;
        frame.OpenPopup("Check", () => calls++);
        Assert.Equal("Check", frame.testPopup.textPopup.text);
        // The callback runs once although both the okay button and the close method are used, and
        // the popup ends closed.
        Play("tap PopupOkay");
        frame.testPopup.OnClickButtonClose();
        Assert.Equal(1, calls);
        Assert.False(frame.testPopup.gameObject.activeSelf);
    }

    [Fact]
    public void PauseHoldsTheActorsWithThePanelAndASecondTapLetsThemGoOn()
    {
        StartStage();
        GameManager game = GameManager.Instance;
        Transform vip = game.GetVIP();
        // A ragdoll's bodies listed, as an editor fills them: they follow the animator again once
        // the play goes on.
        Rigidbody body = Actor("Enemy01").GetComponent<Rigidbody>();
        // After GenerateRigidbodys lists the enemy's bodies, the last assertion expects them
        // kinematic and without gravity once play resumes.
        Actor("Enemy01").GenerateRigidbodys();

        // Pausing keeps the VIP in place for two seconds, disables every actor's animator, shows
        // the pause panel and plays the popup sound.
        Play("tap Pause");
        Vector3 held = vip.transform.position;
        Play("wait 2");
        Assert.True(game.Paused);
        Assert.True(game.UI.pause.activeSelf);
        Assert.Equal(held, vip.transform.position);
        Assert.All(game.actors, actor => Assert.False(actor.GetComponent<Animator>().enabled));
        Assert.Contains("sound: PopupOpen", output);

        // A second tap resumes: within a second the VIP has moved and every animator is enabled
        // again.
        Play("tap Pause", "wait 1");
        Assert.False(game.Paused);
        Assert.False(game.UI.pause.activeSelf);
        Assert.NotEqual(held, vip.transform.position);
        Assert.All(game.actors, actor => Assert.True(actor.GetComponent<Animator>().enabled));
        Assert.True(body.isKinematic && !body.useGravity);
    }

    [Fact]
    public void FirstRunSavesAndAppliesTheDefaultOptionsAndASavedSilenceMutesThePlay()
    {
        Launch();
        GameController controller = GameManager.Instance.gameController;
        // A first run saves and applies defaults: 0 dB for both volume groups, sensitivities of 3,
        // and haptics, sound effects and music all on.
        Assert.Equal(0f, Mixer("SFX"));
        Assert.Equal(0f, Mixer("BGM"));
        Assert.Equal(3f, controller.GetComponent<GameControlRotate>().RotateSensi);
        Assert.Equal(3f, controller.GetGameAiming().AimingSensi);
        GameOptionDatas saved = Saved<GameOptionDatas>("GameOptionSettings.data");
        Assert.True(saved.isHaptic && saved.isSoundEffect && saved.isBGM);

        // Zooming in moves the BGMEQ parameter to 0.3.
        Play("tap TouchToPlay", "tap Zoom", "wait 1");
        Assert.Equal(0.3f, Mixer("BGMEQ"));

        // Sound and music are switched off and saved before the reset, so the next Launch reads
        // them from the save file.
        LocalFile.Instance.GameOptionData.isSoundEffect = false;
        LocalFile.Instance.GameOptionData.isBGM = false;
        LocalFile.Instance.GameOptionSave();
        // The sensitivities the player set are kept for the next run.
        LocalFile.Instance.RotateSensi = 4f;
        LocalFile.Instance.AimingSensi = 5f;
        // Reset and a new Launch act as a second run on the same save files; clearing output lets
        // the sound check below see only that run.
        Engine.Reset();
        output.Clear();
        Launch();
        controller = GameManager.Instance.gameController;
        Assert.Equal(4f, controller.GetComponent<GameControlRotate>().RotateSensi);
        Assert.Equal(5f, controller.GetGameAiming().AimingSensi);
        // Firing while muted still vibrates, since haptics stayed on.
        Play("tap TouchToPlay", "tap Zoom", "wait 1", "hold Fire 0.5", "wait 1");

        // The saved silence puts both volume groups at -80.
        Assert.Equal(-80f, Mixer("SFX"));
        Assert.Equal(-80f, Mixer("BGM"));
        // Only the music starts, as the scene wakes; the BGM group at -80 dB keeps it silent.
        Assert.Equal(new[] { "sound: Bgm" }, output.Where(line => line.StartsWith("sound: ")));
        Assert.Contains("vibrate", output);
    }

    /// <summary>
    /// Returns the loading panel under Canvas, or null before one exists; the (Clone) suffix is the
    /// name Unity gives an instantiated prefab.
    /// </summary>
    static GameObject LoadingPanel() => GameObject.Find("Canvas").transform.Find("Workflow(Clone)")?.gameObject;

    // The SDK's Java side calls back through the listener the game handed it.
    static void JavaCallsBack(int flag, int code)
    {
        // Invokes onCallbackAdToUnity on the most recently created Java proxy with a flag, a
        // result code and an empty message.
        AndroidJavaObject.Proxies.Last().Invoke("onCallbackAdToUnity", new object[] { flag, code, "" });
    }

    [Fact]
    public void RewardedAdWhenReadyPlaysTheVideoAndRewardsOnlyOnARewardedClose()
    {
        Launch();
        // The platform is set to Android and the Java answer for videoIsReady is true, so the ad
        // request goes to the Java side.
        Application.SetPlatformForTests(RuntimePlatform.Android);
        AndroidJavaObject.Answers["videoIsReady"] = true;
        List<AdTypeService.RewardReaction> reactions = new List<AdTypeService.RewardReaction>();

        AdTypeService.Instance.ShowRewardedAd(reactions.Add, "cannon_use");
        Assert.Contains("java: getInstance showVideo cannon_use", output);
        Assert.True(LoadingPanel().activeSelf);

        // Flag 1003 carries rewarded-video results: code 4 then code 1, a rewarded close, reach
        // the reaction list only on the next Engine.Step, and the panel goes down a step later.
        JavaCallsBack(1003, 4);
        JavaCallsBack(1003, 1);
        Assert.Empty(reactions);
        Engine.Step();
        Assert.Equal(new[] { AdTypeService.RewardReaction.RewardReaction_Rewarded }, reactions);
        Engine.Step();
        Assert.False(LoadingPanel().activeSelf);

        // A close with code 0 is not rewarded and gives RewardReaction_Finished instead.
        AdTypeService.Instance.ShowRewardedAd(reactions.Add, "skin_unlock");
        JavaCallsBack(1003, 0);
        Engine.Step();
        Assert.Equal(AdTypeService.RewardReaction.RewardReaction_Finished, reactions.Last());
    }

    [Fact]
    public void InterstitialWaitsOutItsCooldownAndWhenReadyRunsBehindTheLoadingPanel()
    {
        Launch();
        int calls = 0;
        // Right after launch the interstitial cool-down has not passed.
        Assert.False(AdTypeService.Instance.AdCoolTimeComplete());

        // Off Android no ad is shown, so the callback runs at once and no loading panel is
        // created.
        AdTypeService.Instance.ShowInterstitialAd(() => calls++);
        Assert.Equal(1, calls);
        Assert.Null(LoadingPanel());
        // The cool-down completes after more than 59 and at most 61 seconds of engine time.
        Engine.Run(59f);
        Assert.False(AdTypeService.Instance.AdCoolTimeComplete());
        Engine.Run(2f);
        Assert.True(AdTypeService.Instance.AdCoolTimeComplete());

        Application.SetPlatformForTests(RuntimePlatform.Android);
        AndroidJavaObject.Answers["interstitialIsReady"] = true;
        AndroidJavaObject.Answers["canShowInterstitial"] = true;
        // Showing an interstitial restarts the cool-down and raises the loading panel.
        AdTypeService.Instance.ShowInterstitialAd(() => calls++);
        Assert.False(AdTypeService.Instance.AdCoolTimeComplete());
        Assert.Contains("java: getInstance showInterstitialAd ", output);
        Assert.True(LoadingPanel().activeSelf);

        // Flag 1002 with code 4 then 0 ends the ad; the callback runs only after engine steps, and
        // the panel is down by the second step.
        JavaCallsBack(1002, 4);
        JavaCallsBack(1002, 0);
        Assert.Equal(1, calls);
        Engine.Step();
        Engine.Step();
        Assert.Equal(2, calls);
        Assert.False(LoadingPanel().activeSelf);
    }

    [Fact]
    public void AdvertDelegateMapsResultCodesToEventsAndRewardsOnlyCodeOne()
    {
        List<string> heard = new List<string>();
        ZaldetroAdvertDelegate.setRewardVideoDelegate((e, rewarded) => heard.Add("video " + e + " " + rewarded));
        ZaldetroAdvertDelegate.setInterstitialAdDelegate(e => heard.Add("interstitial " + e));

        // Codes 0 and 1 both mean close, rewarded only for 1; 2 is click, 3 loaded, 4 show
        // success, 5 show fail, and -1 and 7 both give load fail. Flag 1002 maps code 1 to an
        // interstitial close, and flag 1001 reaches neither delegate.
        foreach (int code in new[] { 0, 1, 2, 3, 4, 5, -1, 7 }) ZaldetroAdvertDelegate.Callback(1003, code);
        ZaldetroAdvertDelegate.Callback(1002, 1);
        ZaldetroAdvertDelegate.Callback(1001, 1);

        Assert.Equal(new[]
        {
            "video AdEventClose False", "video AdEventClose True", "video AdEventClick False", "video AdEventLoaded False",
            "video AdEventShowSuccess False", "video AdEventShowFail False", "video AdEventLoadFail False",
            "video AdEventLoadFail False", "interstitial AdEventClose",
        }, heard);
    }

    /// <summary>
    /// Counts its Work calls so the test can see when the queue starts each workflow.
    /// </summary>
    class Step : Workflow
    {
        public int works;
        public override void Work() { works++; }
    }

    [Fact]
    public void WorkflowQueueKeepsThePanelUpWhileWorkIsQueuedAndHidesItAFrameAfterTheLast()
    {
        Build.Canvas("Canvas");
        WorkflowManager flows = WorkflowManager.Instance;
        Step first = new Step(), second = new Step(), third = new Step();

        // Adding to an idle queue starts the first workflow at once, while the second waits and
        // the loading panel is up.
        flows.Add(first);
        flows.Add(second);
        Assert.Equal((1, 0), (first.works, second.works));
        Assert.True(LoadingPanel().activeSelf);

        // Each Exit ends the running workflow and starts the next; after the last one the queue is
        // complete.
        flows.Exit();
        Assert.Equal(1, second.works);
        flows.Exit();
        Assert.True(flows.IsComplete());
        // A workflow added to an empty queue raises the panel again; after its Exit the panel
        // stays up one more frame and hides on the next step.
        flows.Add(third);
        Engine.Step();
        Assert.True(LoadingPanel().activeSelf);

        flows.Exit();
        Assert.True(LoadingPanel().activeSelf);
        Engine.Step();
        Assert.False(LoadingPanel().activeSelf);
    }

    /// <summary>
    /// Static, so it is shared across test instances and reset at the start of the executor test.
    /// </summary>
    static int staticRuns;
    static void StaticAction() { staticRuns++; }

    [Fact]
    public void ExecutorRunsQueuedActionsInTheNextUpdateAndDropsThoseWithoutATarget()
    {
        // A static method has no target object and is dropped, while the lambda capturing runs has
        // one and runs exactly once; neither runs at the moment it is queued.
        InUpdateEventExecutor.Initialize();
        staticRuns = 0;
        int runs = 0;

        InUpdateEventExecutor.ExecuteInUpdate(StaticAction);
        InUpdateEventExecutor.ExecuteInUpdate(() => runs++);
        Assert.Equal(0, runs);
        Engine.Step();
        Engine.Step();

        Assert.Equal(1, runs);
        Assert.Equal(0, staticRuns);
    }
}
