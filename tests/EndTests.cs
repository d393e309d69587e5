/*
 * Drives the end of a stage through the test host and checks what the player and the save files
 * get. It covers the final shot with its filters, slowed projectile and camera approach, the gold
 * payout and the gauge step after a win. It also covers the Next transition with its poster and
 * its delayed scene load, and losses from a blasted VIP, from zero health and from a run-out
 * clock. It ends with the scene and rank bookkeeping of NextStage and the image shown for a stage
 * without a poster. Each test starts from GameTest's launch helpers, sends commands through Play
 * or steps the engine, and then asserts on captured output lines, live UI state and the save files
 * read back with Saved.
 */
using System.Linq;
using lorveVel;
using UnityEngine;
using Xunit;

// J7 win, J8 lose, J21 scene transition; the end rules they rest on.
public class EndTests : GameTest
{
    [Fact]
    public void LastKillPlaysTheFinalShotTheLastDanceAndPaysTheGold()
    {
        StartStage();
        // Enemy03 is killed outright with 999 damage, so only Enemy01 and Enemy02 stand, and the
        // single aimed shot that passes through both ends the stage.
        Actor("Enemy03").OnTriggerDamage(999);
        // Enemy02 steps into the line of fire behind Enemy01: the shots go through both.
        Actor("Enemy02").transform.position = new Vector3(0f, 0f, 3f);
        Camera camera = Camera.main;
        Play("tap Aim");
        // StepUntil gives up after 600 frames, so the LastShot sound must appear within them. The
        // camera-to-Enemy02 distance taken here is the baseline that the camera must more than
        // halve by the time the sequence is over.
        StepUntil(() => Printed("sound: LastShot"));
        float startDistance = Vector3.Distance(camera.transform.position, Actor("Enemy02").transform.position);

        Play("wait 0.2");
        // A fifth of a second into the sequence, both camera filters are on; they are checked as
        // off again once IsLastDirect clears.
        Assert.True(camera.GetComponent<CameraFilterPack_Drawing_Manga_FlashWhite>().enabled);
        Assert.True(camera.GetComponent<CameraFilterPack_Blur_Radial_Fast>().enabled);
        // FindObjectOfType returns the first ParticleCollisionInstance it finds, so this relies on
        // the final shot being the only one in flight.
        ParticleCollisionInstance projectile = Object.FindObjectOfType<ParticleCollisionInstance>();
        // Passing Enemy01 slows the flight down.
        StepUntil(() => projectile.scaleTime < 1f);
        // The slow-down is an exact factor, not a gradual ramp: the first frame below 1 already
        // reads 0.01.
        Assert.Equal(0.01f, projectile.scaleTime);
        Vector3 slowed = camera.transform.position;
        Play("wait 0.5");
        // While the flight is slowed, the following camera drifts less than half a unit in half a
        // second.
        Assert.True(Vector3.Distance(camera.transform.position, slowed) < 0.5f);

        // Once the last-shot sequence clears its flag, the win has already been reported for stage
        // 1 and the camera has closed in on Enemy02.
        StepUntil(() => !DirectManager.Instance.IsLastDirect);
        Assert.True(Printed("java: getInstance finishLevel 1"));
        Assert.True(Vector3.Distance(camera.transform.position, Actor("Enemy02").transform.position) < startDistance / 2f);
        Assert.False(camera.GetComponent<CameraFilterPack_Drawing_Manga_FlashWhite>().enabled);
        Assert.False(camera.GetComponent<CameraFilterPack_Blur_Radial_Fast>().enabled);

        Play("wait 3");
        Animator avatar = GameManager.Instance.UserActor.GetComponent<Animator>();
        // Three seconds later the avatar is in its Applause state and the weapon spot has no
        // children left.
        Assert.True(avatar.GetCurrentAnimatorStateInfo(0).IsName("Applause"));
        Assert.Contains("sound: StageSuccess", output);
        Assert.Equal(0, GameManager.Instance.UserActor.GetComponentInChildren<AttackWeaponSpot>().transform.childCount);

        Play("wait 2");
        ResultUI result = GameManager.Instance.UI.resultUI;
        Assert.True(result.success.activeInHierarchy);
        Assert.False(result.failed.activeSelf);
        // The result panel already shows the full 30, while the HUD counter is still climbing
        // between 0 and 29. The save holds 30 at this point, so the gold is written before the
        // counter finishes.
        Assert.Equal("30", result.goldText.text);
        int shown = int.Parse(GameManager.Instance.UI.goldText.text);
        Assert.InRange(shown, 0, 29);
        Assert.Equal(30, Saved<GameOptionDatas>("GameOptionSettings.data").gold);

        Play("wait 3");
        // After 3 more seconds the HUD counter has reached 30, and the unlock gauge is at 50 of
        // its 100, so the fill reads 0.5.
        Assert.Equal("30", GameManager.Instance.UI.goldText.text);
        Assert.Equal(0.5f, result.unlockItemUI.fill.fillAmount, 2);
        Assert.Equal(50, Saved<UnlockItemSaveDatas>("UnlockItemSaveDatas.data").currentValue);
    }

    [Fact]
    public void NextShowsTheWantedPosterAndLoadsStageTwo()
    {
        StartStage();
        // The win is forced directly, without the shooting sequence, so only the result screen and
        // what follows it are under test.
        GameManager.Instance.GameFinished(true, 0f);
        // Six seconds are enough for the result screen to appear before Next is tapped.
        Play("wait 6", "tap Next");

        SceneSyncer syncer = SceneSyncer.Instance;
        Assert.True(syncer.image.gameObject.activeInHierarchy);
        Assert.Equal("Wanted02", syncer.image.sprite.name);
        Assert.True(syncer.transition.GetBool("Flag"));
        // SkipWhile keeps only the output from the echoed "> tap Next" onward. While the Wanted02
        // poster is up, the Stages scene must not have loaded yet.
        Assert.DoesNotContain("scene: Stages", output.SkipWhile(line => line != "> tap Next"));

        // After another 1.5 seconds the scene has loaded and the transition flag is cleared again.
        Play("wait 1.5");
        Assert.Contains("scene: Stages", output.SkipWhile(line => line != "> tap Next"));
        Assert.False(syncer.transition.GetBool("Flag"));
        Assert.Equal("00002", GameManager.Instance.currentStage.name);
        StageSaveDatas saved = Saved<StageSaveDatas>("StageSaveDatas.data");
        // Both the rank and the scene stage move from 1 to 2, and the stage bar marks step 2 as
        // current and step 1 as done.
        Assert.Equal(2, saved.rankStage);
        Assert.Equal(2, saved.sceneStage);
        StageStepFill[] fills = GameManager.Instance.UI.stageStep.fills;
        Assert.True(fills[1].currentT.activeSelf);
        Assert.True(fills[0].checkT.activeSelf);
    }

    [Fact]
    public void BarrelBlastOnTheVipLosesAndReplayReloadsTheStage()
    {
        StartStage();
        Actor vip = Actor("VIP");
        Transform barrel = GameObject.Find("Barrel03").transform;
        // The VIP is moved next to the barrel, inside the reach of its blast.
        vip.transform.position = barrel.position + new Vector3(1f, -0.6f, 1f);
        // OnTriggerHit is called with null, so the barrel goes off without any projectile.
        barrel.GetComponent<ExplosiveObject>().OnTriggerHit(null);
        Play("wait 1");

        Assert.False(vip.IsLive);
        ResultUI result = GameManager.Instance.UI.resultUI;
        Assert.True(result.failed.activeInHierarchy);
        Assert.False(result.success.activeSelf);
        Assert.Contains("sound: StageFailed", output);
        Assert.Contains("java: getInstance failLevel 1", output);

        // Replay reloads the Stages scene at stage 00001 with a fresh, living VIP. The saved rank
        // stays at 1.
        Play("tap Replay", "wait 1");
        Assert.Contains("scene: Stages", output.SkipWhile(line => line != "> tap Replay"));
        Assert.Equal("00001", GameManager.Instance.currentStage.name);
        Assert.True(Actor("VIP").IsLive);
        Assert.Equal(1, Saved<StageSaveDatas>("StageSaveDatas.data").rankStage);
    }

    [Fact]
    public void VipDeadInTheBlastThatKillsTheLastEnemyIsALoss()
    {
        StartStage();
        // Enemy02 and Enemy03 die first, so Enemy01 is the last enemy alive.
        Actor("Enemy02").OnTriggerDamage(999);
        Actor("Enemy03").OnTriggerDamage(999);
        Actor enemy = Actor("Enemy01");
        Actor vip = Actor("VIP");
        vip.transform.position = enemy.transform.position + new Vector3(1f, 0f, 0f);

        // One explosion of radius 3 and 999 damage catches both the last enemy and the VIP one
        // unit away. The result is a loss, and no finishLevel is ever reported.
        GameManager.Instance.ExplosionDamage(null, enemy.transform.position, 3f, 999, true);
        Play("wait 1");

        Assert.False(enemy.IsLive);
        Assert.True(GameManager.Instance.UI.resultUI.failed.activeInHierarchy);
        Assert.DoesNotContain("java: getInstance finishLevel 1", output);
    }

    [Fact]
    public void HealthAtZeroLosesAndALaterWinIsIgnored()
    {
        StartStage();
        // Subtracting the whole current health brings it to exactly zero.
        GameManager.Instance.UpdateHP(-GameManager.Instance.health);
        // The win asked for after the loss is ignored: over 8 seconds there is exactly one
        // failLevel line and no finishLevel line, so the first end result stands.
        GameManager.Instance.GameFinished(true, 0f);
        Play("wait 8");
        Assert.True(GameManager.Instance.UI.resultUI.failed.activeInHierarchy);
        Assert.Single(output, line => line.Contains("failLevel"));
        Assert.DoesNotContain(output, line => line.Contains("finishLevel"));
    }

    [Fact]
    public void TheTimedStageIsLostWhenItsTimeRunsOut()
    {
        // LaunchAt(3) writes stage 3 to the save and relaunches, so the timed stage is the one
        // loaded.
        LaunchAt(3);
        Play("tap TouchToPlay");
        // The enemies hold still: only the clock can end the stage.
        GameManager.Instance.Paused = true;
        float playTime = GameManager.Instance.currentStage.playTime;
        // One second short of playTime nothing has failed yet. Two more seconds carry the clock
        // past the limit.
        Engine.Run(playTime - 1f);
        Assert.DoesNotContain("sound: StageFailed", output);
        Play("wait 2");
        Assert.True(GameManager.Instance.UI.resultUI.failed.activeInHierarchy);
        Assert.Contains("sound: StageFailed", output);
    }

    [Fact]
    public void NextStageWrapsTheSceneAfterTheLastRowWhileTheRankClimbs()
    {
        Launch();
        StageManager.Instance.RankStage = 5;
        // The scene stage is set to the row count of the stage table, that is, to its last row.
        StageManager.Instance.SceneStage = TableManager.Instance.Stages.Count;

        // From rank 5 at the last row, NextStage raises the rank to 6 and wraps the scene back to
        // 1, so stage 00001 is loaded again.
        GameManager.Instance.NextStage();
        Play("wait 2");

        StageSaveDatas saved = Saved<StageSaveDatas>("StageSaveDatas.data");
        Assert.Equal(6, saved.rankStage);
        Assert.Equal(1, saved.sceneStage);
        Assert.Equal("00001", GameManager.Instance.currentStage.name);
    }

    [Fact]
    public void StageWithoutAWantedSpriteShowsTheSpecialImage()
    {
        Launch();
        // Scene stage 4 is the stage that LaunchDataTests reads as the roulette row. Loading it
        // shows the special image and hides both the poster and its back.
        StageManager.Instance.SceneStage = 4;

        SceneSyncer.Instance.LoadScene("Stages");

        Assert.True(SceneSyncer.Instance.special.gameObject.activeInHierarchy);
        Assert.False(SceneSyncer.Instance.image.gameObject.activeSelf);
        Assert.False(SceneSyncer.Instance.wantedBack.gameObject.activeSelf);
    }
}
