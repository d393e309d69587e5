using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J5 shoot and J6 explosives on stage 1; the hit, damage, gauge and blast rules they rest on.
public class ShootTests : GameTest
{
    GameManager Game => GameManager.Instance;
    /// <summary>
    /// First throws if no static object has this name, so a renamed barrel fails the test straight
    /// away.
    /// </summary>
    StaticObject Barrel(string name) => Game.staticObjs.First(o => o.name == name);
    TargetProgress Progress => Game.gameController.targetProgress.GetComponent<TargetProgress>();
    /// <summary>
    /// Counts the fire sounds printed since the test began, so it is a running count of every shot
    /// fired.
    /// </summary>
    int Shots => output.Count(line => line == "sound: SVD Fire");
    /// <summary>
    /// Counts every live Transform with this exact name across the scene, so spawned copies are
    /// counted by their "(Clone)" names.
    /// </summary>
    static int Live(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    // A shot, as the shot button sends it once the bolt is back, straight down on the target
    // (moved dx along x): the ray is taken from the camera at once, the hits a frame later.
    void ShootDown(Component target, float dx = 0f)
    {
        // Without this wait, a ShootDown right after another would press while the bolt is still
        // cycling and fire nothing, as the ignored Fire tap in the first test shows.
        Play("wait 1.6");
        // Puts the camera four units above the target, moved dx along x, and looks straight down
        // with forward as up, so the ray passes through the head and then the body.
        Camera.main.transform.position = target.transform.position + new Vector3(dx, 4f, 0f);
        Camera.main.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.forward);
        // Calls the component's handler directly, so no button press or release takes place.
        Game.gameController.GetComponent<GameControlShot>().OnShotButtonClick();
        Play("wait 0.1");
    }

    [Fact]
    public void TheGaugeAndTheFireButtonShootTheEnemyUnderTheCrosshair()
    {
        StartStage();
        Actor enemy = Actor("Enemy01");
        // Aiming alone fires once the gauge fills: within 1.5 s one 60-damage shot takes Enemy01
        // from 100 to 40.
        Play("tap Aim", "wait 1.5");

        Assert.Equal(1, Shots);
        Assert.True(Printed("vibrate"));
        Assert.Equal(40, enemy.health);
        Assert.Equal("60", Object.FindObjectsOfType<PopupDamageUI>().Single().text.text);
        Assert.Equal(1, Game.UI.hpBars.childCount);
        Assert.Equal("4", Game.UI.bulletText.text);
        // Taken before the kill so the test can check that the kill removes exactly one indicator.
        int indicators = Live("Indicator(Clone)");

        // The bolt is still cycling: the button does nothing.
        Play("tap Fire");
        Assert.Equal(1, Shots);

        // SVD is bolt action: a press fires nothing until it is let go.
        Play("wait 1.5");
        ETCButton fire = Find<ETCButton>("Fire");
        fire.Press();
        Engine.Run(0.3f);
        Assert.Equal(1, Shots);
        fire.Release();
        Play("wait 0.2");

        // The shot comes only on release, and it kills the enemy.
        Assert.Equal(2, Shots);
        Assert.False(enemy.IsLive);
        // After the kill the clear text reads 33% while the slider value is 1, and the bullet text
        // still shows 4.
        Assert.Equal("33%", Game.UI.clearBar.text.text);
        Assert.Equal(1f, Game.UI.clearBar.slider.value);
        Assert.Equal(indicators - 1, Live("Indicator(Clone)"));
        Assert.Equal("4", Game.UI.bulletText.text);

        // The Boss's animator sits on a child: his target sphere follows his body's centre, so the
        // gauge fires at his chest too.
        LaunchAt(5);
        Play("tap TouchToPlay", "wait 1", "tap Aim", "wait 1.5");
        Assert.Equal(3, Shots);
        Assert.Equal(240, Actor("Boss").health);
    }

    [Fact]
    public void ShootingTheBarrelBlinksItsFuseThenBlastsTheEnemyAndTheNextBarrel()
    {
        StartStage();
        StaticObject first = Barrel("Barrel01"), second = Barrel("Barrel02");
        MeshRenderer blink = first.GetComponent<ExplosiveObject>().dynamiteBlink.GetComponent<MeshRenderer>();
        // The swipe moves the crosshair before Fire, so the shot meets Barrel01; every later
        // assertion rests on that hit.
        Play("tap Aim", "wait 0.3", "swipe -191 16", "wait 0.3", "tap Fire");

        bool blinked = false, hitAgain = false;
        // During these 25 frames the barrel stays active and Enemy02 stays alive, so the blast
        // comes some time after the hit.
        for (int i = 0; i < 25; i++)
        {
            Engine.Step();
            // Hit again as its fuse starts (the blink scaled to the blast), as a second blast
            // would: it still blasts once.
            if (!hitAgain && blink.transform.localScale.x == 4f) { first.OnTriggerHit(null); hitAgain = true; }
            // blink.enabled is sampled on every frame, and a single enabled frame is enough to
            // count as a blink.
            blinked |= blink.enabled;
        }
        Assert.True(blinked);
        Assert.True(first.gameObject.activeSelf);
        Assert.True(Actor("Enemy02").health > 0);

        // After a further 0.5 s the chain has run: both barrels are gone, Enemy02 is dead and
        // Enemy01 still has 100, with exactly two BOOM texts and two explosions, one per barrel
        // despite the extra hit.
        Play("wait 0.5");
        Assert.False(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Assert.False(Actor("Enemy02").IsLive);
        Assert.Equal(100, Actor("Enemy01").health);
        Assert.Contains("sound: ExplosionNodelay", output);
        Assert.Equal(2, Object.FindObjectsOfType<Text>().Count(t => t.name == "BoomText(Clone)" && t.text == "BOOM!"));
        Assert.Equal(2, Live("CFXR Explosion(Clone)"));
    }

    [Fact]
    public void AShotCountsEachActorOnceByItsNearestCollider()
    {
        StartStage();
        Actor enemy = Actor("Enemy01");

        // Down through the head, then the body: one hit, the head's.
        ShootDown(enemy);

        // The head hit deals 120, taking health from 100 to -20, so health is not clamped at zero.
        Assert.Equal(100 - 120, enemy.health);
        Assert.Equal("120!", Object.FindObjectsOfType<PopupDamageUI>().Single().text.text);
        Assert.True(Game.UI.headShotRT.gameObject.activeSelf);
    }

    [Fact]
    public void NPCsAndTheDeadTakeNoShotAndTheGroundShowsTheImpact()
    {
        StartStage();
        Actor enemy = Actor("Enemy01"), vip = Actor("VIP");
        // With health set to 1, the first shot kills; at dx 0.2 it hits the body and leaves no
        // ground impact.
        enemy.health = 1;
        ShootDown(enemy, 0.2f);
        Assert.False(enemy.IsLive);
        Assert.Equal(0, Live("Hit Impact(Clone)"));

        // The first shot's 60 left health at -59. The second shot finds the enemy dead, so health
        // does not change and one ground impact appears.
        ShootDown(enemy, 0.2f);
        Assert.Equal(1 - 60, enemy.health);
        Assert.Equal(1, Live("Hit Impact(Clone)"));

        // The VIP keeps 50 health and the impact count stays at 1; one second later the impact is
        // gone.
        ShootDown(vip);
        Assert.Equal(50, vip.health);
        Assert.Equal(1, Live("Hit Impact(Clone)"));
        Play("wait 1");
        Assert.Equal(0, Live("Hit Impact(Clone)"));
    }

    [Fact]
    public void HeadHitsDoubleAndThreeShotsInARowWithOneStartFever()
    {
        StartStage();
        Actor enemy = Actor("Enemy01");
        // Health this high keeps the enemy alive through every shot, so each Damage() result is
        // exactly that shot's damage.
        enemy.health = enemy.maxHealth = 1000000;
        int before = enemy.health;
        int Damage()
        {
            int d = before - enemy.health;
            before = enemy.health;
            return d;
        }

        ShootDown(enemy);
        Assert.Equal(120, Damage());
        // At dx 0.25 the shot hits the body for 60, half the head's 120.
        ShootDown(enemy, 0.25f);
        Assert.Equal(60, Damage());
        // The body hit breaks the run, so the two head hits after it fill the fever bar to 66%; a
        // third head hit in a row then starts fever.
        ShootDown(enemy);
        ShootDown(enemy);
        Assert.False(Game.IsFeverTime);
        Assert.EndsWith(" 66%", Game.UI.feverBarText.text);

        ShootDown(enemy);
        Damage();
        Assert.True(Game.IsFeverTime);
        Assert.True(Game.UI.feverTimeText.activeSelf);
        Assert.True(Camera.main.GetComponent<CameraFilterPack_Vision_Rainbow>().enabled);
        Assert.Contains("sound: FeverStart", output);
        ShootDown(enemy, 0.25f);
        // During fever a body hit deals 99999.
        Assert.Equal(99999, Damage());
    }

    [Fact]
    public void ALostTargetRefillsFromWhereItWasAndColdDrainsBetweenShots()
    {
        StartStage();
        SphereCollider target = Actor("Enemy01").GetComponentInChildren<TargetCollider>().GetComponent<SphereCollider>();
        Image gauge = Progress.gaugeTarget;
        Play("tap Aim", "wait 1");
        float held = gauge.fillAmount;
        Assert.True(held > 0.1f && held < 1f);

        // While the collider is gone the gauge drains over 0.2 s but not to zero, and adding the
        // collider back keeps the fill at least where it was.
        Progress.RemoveTargetCollider(target);
        Play("wait 0.2");
        float lost = gauge.fillAmount;
        Assert.True(lost > 0f && lost < held);
        Progress.AddTargetCollider(target);
        Engine.Step();
        Assert.True(gauge.fillAmount >= lost);
        // From empty it would take a whole shotInDelay (1 s).
        Play("wait 0.8");
        Assert.Equal(1, Shots);

        // After the second shot the gauge is only partly refilled and a full second passes with no
        // shot; the next shot comes within 2 s more.
        Play("wait 1");
        Assert.True(gauge.fillAmount > 0f && gauge.fillAmount < 1f);
        Assert.Equal(1, Shots);
        Play("wait 2");
        Assert.Equal(2, Shots);
    }

    [Fact]
    public void AnEmptyMagazineReloadsWithTheViewZoomedOut()
    {
        StartStage();
        // This much health survives five shots, so the gauge keeps firing until the magazine is
        // empty.
        Actor("Enemy01").health = 100000;
        Play("tap Aim");
        // StepUntil stops after 600 frames, so the exact count is still asserted afterwards.
        StepUntil(() => Shots >= 5);
        Assert.Equal(5, Shots);

        Play("wait 0.5");
        Assert.Equal("0", Game.UI.bulletText.text);
        Assert.True(Progress.gaugeReload.gameObject.activeSelf);
        // During the reload the field of view is above 40; once the magazine is back to 5 it
        // returns to exactly 15.
        Assert.True(Camera.main.fieldOfView > 40f);

        Play("wait 3");
        Assert.Equal("5", Game.UI.bulletText.text);
        Assert.False(Progress.gaugeReload.gameObject.activeSelf);
        Assert.Equal(15f, Camera.main.fieldOfView);
    }

    [Fact]
    public void ABlastReachesActorsByTheirRadiusAndSparesNPCsUnlessAsked()
    {
        StartStage();
        Actor enemy = Actor("Enemy01"), vip = Actor("VIP");

        // Enemy01's body radius is 0.3: a blast of radius 2 reaches it from 2.2 away, not 2.4.
        Game.ExplosionDamage(null, new Vector3(2.4f, 0f, 0f), 2f, 10);
        Assert.Equal(100, enemy.health);
        Game.ExplosionDamage(null, new Vector3(2.2f, 0f, 0f), 2f, 10);
        Assert.Equal(90, enemy.health);

        // At the VIP's own position a blast leaves it at 50; the last argument set to true lets
        // the same blast take 10.
        Game.ExplosionDamage(null, vip.GetPosition(), 2f, 10);
        Assert.Equal(50, vip.health);
        Game.ExplosionDamage(null, vip.GetPosition(), 2f, 10, true);
        Assert.Equal(40, vip.health);
    }
}
