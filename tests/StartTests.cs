/*
 * Checks the launch path from the start scene to a set-up stage, the first touch that starts play,
 * and how StageManager picks a stage from the saved scene number. Tests use the host's launch
 * helpers and read state from the game singletons and the captured output.
 */
using System.IO;
using System.Linq;
using lorveVel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J1 launch, J2 stage set-up, J3 first touch; the stage choice they rest on.
public class StartTests : GameTest
{
    [Fact]
    public void LaunchLoadsTheSavedStageSceneAndASecondLaunchReadsTheSaves()
    {
        // Two seconds of engine time fill the loading slider to 1 and reach the stage scene, and
        // the first run writes four .data save files.
        Host.Start();
        Slider loading = Find<Slider>("LoadingSlider");
        Engine.Run(2f);

        Assert.Equal(1f, loading.value);
        Assert.Contains("scene: Start", output);
        Assert.Contains("scene: Stages", output);
        Assert.True(Printed("java: "));
        Assert.Equal(4, Directory.GetFiles(dataDir, "*.data").Length);

        // A second launch at stage 2 loads stage 00002 and has rank 2 from the saves.
        LaunchAt(2);
        Assert.Equal("00002", GameManager.Instance.currentStage.name);
        Assert.Equal(2, StageManager.Instance.RankStage);
    }

    [Fact]
    public void StageSetUpDressesTheAvatarAndOpensTheIntro()
    {
        Launch();

        GameManager game = GameManager.Instance;
        Assert.Equal("00001", game.currentStage.name);
        Assert.NotEmpty(game.enemys);
        Assert.NotNull(game.GetVIP());
        Assert.Equal("SVD", WeaponManager.Instance.WeaponData.name);
        Assert.NotNull(game.UserActor.GetComponentInChildren<AttackWeaponSpot>().transform.GetChild(0));
        Assert.Equal(Vector3.one, game.UI.touchToplay.transform.localScale);
        Assert.True(game.UI.stageStep.gameObject.activeInHierarchy);
        Assert.True(game.UI.inventoryButton.activeInHierarchy);
    }

    [Fact]
    public void FirstTouchClosesTheIntroAndStartsTheStage()
    {
        Launch();
        GameManager game = GameManager.Instance;

        // One second after the first touch the intro is gone, and the HUD shows stage 1, 0%
        // cleared with one bar step per enemy, a full magazine and one indicator per enemy.
        Play("tap TouchToPlay", "wait 1");

        Assert.False(game.UI.touchToplay.activeSelf);
        Assert.Equal("STAGE 1", game.UI.stageInfo.text.text);
        Assert.Equal("0%", game.UI.clearBar.text.text);
        Assert.Equal(game.enemys.Count, game.UI.clearBar.slider.maxValue);
        Assert.Equal(WeaponManager.Instance.WeaponData.bulletPerMagazine.ToString(), game.UI.bulletText.text);
        Assert.Equal(game.enemys.Count, game.UI.offScreenIndicatorManager.GetComponentsInChildren<TargetIndicator>(true).Length);
        Assert.True(Printed("java: ") && output.Any(line => line.Contains("startLevel")));
    }

    [Fact]
    public void StageChoiceFallsBackToStageOneAndLeavesAllOffWhenNoStageHasTheName()
    {
        Launch();
        // Scene stage 0 has no stage, so Initialized falls back to 00001 and sets the scene stage
        // to 1; scene stage 4 matches no stage and, with no roulette, returns null with every
        // stage off.
        LocalFile.Instance.UpdateSceneStage(0);
        Assert.Equal("00001", StageManager.Instance.Initialized().name);
        Assert.Equal(1, StageManager.Instance.SceneStage);

        LocalFile.Instance.UpdateSceneStage(4);
        Assert.Null(StageManager.Instance.Initialized());
        Assert.DoesNotContain(GameObject.Find("Stages").GetComponentsInChildren<Stage>(true), s => s.gameObject.activeSelf);
    }

    [Fact]
    public void RouletteStageNameReplacesTheNumberedOne()
    {
        Launch();
        Stage bonus = GameObject.Find("Stages").transform.Find("00002").GetComponent<Stage>();
        // With scene stage 4, which has no numbered stage, Initialized returns the roulette's
        // stage and activates it.
        new GameObject("Roulette").AddComponent<RouletteStage>().rouletteStage = bonus;

        LocalFile.Instance.UpdateSceneStage(4);

        Assert.Same(bonus, StageManager.Instance.Initialized());
        Assert.True(bonus.gameObject.activeSelf);
    }
}
