/*
 * Plays stages with the rocket launcher and the bonus minigun and checks the damage, spin-up and
 * slot rules behind them. Shots counts fire sounds in the captured output as the measure of rounds
 * fired. The rocket tests place actors and a drone by hand round the impact and then read health;
 * the minigun tests reach the weapon through the test panel's popup or ChangeBonusWeapon and step
 * the engine frame by frame to find the spin threshold.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// J11 rocket launcher area damage, J12 the bonus minigun through a rewarded ad; the rules they
// rest on: the launcher's particle hurts only with a rocket launcher, the minigun shoots only past
// half spin, a stage without a bonus weapon keeps its slot.
public class WeaponTests : GameTest
{
    /// <summary>
    /// One sound line ending in " Fire" is counted per shot.
    /// </summary>
    int Shots() => output.Count(line => line.StartsWith("sound: ") && line.EndsWith(" Fire"));

    [Fact]
    public void ARocketHurtsEveryEnemyRoundItsHitAndADroneItHitsButSparesTheVIP()
    {
        LaunchAt(1, "Rocket Launcher");
        Play("tap TouchToPlay", "wait 1", "tap Aim", "wait 1");
        // A group round Enemy01, the VIP among them, and a drone hovering in the line of fire.
        Actor("Enemy02").transform.position = new Vector3(2f, 0f, -1f);
        Actor("VIP").transform.position = new Vector3(-2f, 0f, -1f);
        Drone drone = new GameObject("Drone", typeof(SphereCollider)).AddComponent<Drone>();
        drone.GetComponent<SphereCollider>().radius = 0.4f;
        drone.transform.position = new Vector3(0f, 1.4f, -1.5f);
        drone.health = 100;
        Vector3 camera = Camera.main.transform.position;

        Play("tap Fire", "wait 0.1");
        LauncherProjectile rocket = UnityEngine.Object.FindObjectOfType<LauncherProjectile>();
        // 0.1 s after firing, the rocket is 5 units below the camera and points at its hit
        // position, with one particle alive and no damage yet.
        Assert.Equal(camera - Vector3.up * 5f, rocket.transform.position);
        Assert.True(Vector3.Angle(rocket.HitPos - rocket.transform.position, rocket.transform.forward) < 0.1f);
        Assert.Equal(1, rocket.GetComponent<ParticleSystem>().particleCount);
        Assert.Equal(100, Actor("Enemy01").health);

        Play("wait 1");
        // By then the blast has landed: 150 damage takes Enemy01, Enemy02 and the drone from 100
        // to -50 and disables the drone, the VIP is left at 50 and Enemy03 is untouched.
        Assert.Equal(-50, Actor("Enemy01").health);
        Assert.Equal(-50, Actor("Enemy02").health);
        Assert.Equal(Actor("Enemy03").maxHealth, Actor("Enemy03").health);
        Assert.Equal(50, Actor("VIP").health);
        Assert.Equal(-50, drone.health);
        Assert.False(drone.gameObject.activeSelf);
        Assert.Contains(GameManager.Instance.UI.hitEffectTextUI.GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "BOOM!");

        // A second particle of the same rocket hurts no more.
        rocket.GetComponent<ParticleSystem>().Stop();
        rocket.GetComponent<ParticleSystem>().Play();
        Play("wait 1");
        Assert.Equal(-50, Actor("Enemy01").health);
    }

    [Fact]
    public void TheMinigunComesWithARewardedAdSpinsUpOnAnEnemyAndFiresUntilItDies()
    {
        LaunchInTestMode();
        GameUI ui = GameManager.Instance.UI;
        float factor = ui.minigunButton.colorFactor;
        Play("wait 0.5");
        // The minigun button's colour factor keeps changing while the button is shown.
        Assert.NotEqual(factor, ui.minigunButton.colorFactor);

        // With the ad toggle off the popup stands in for the video; confirming it switches to the
        // bonus slot and mounts the minigun on the camera at its FPS position, with every avatar
        // renderer off.
        Play("tap Test", "tap AdToggle", "tap CloseTest", "tap Minigun", "tap PopupOkay");
        MinigunWeapon minigun = WeaponManager.Instance.Minigun;
        Assert.Equal("Minigun", WeaponManager.Instance.WeaponData.name);
        Assert.Equal(WeaponManager.WEAPON_SLOT.WEAPON_BONUS, WeaponManager.Instance.CurrentSlot);
        Assert.Same(Camera.main.transform, minigun.transform.parent);
        Assert.Equal(((MinigunData)WeaponManager.Instance.WeaponData).positionFPS, minigun.transform.localPosition);
        Assert.DoesNotContain(GameManager.Instance.UserActor.GetComponentsInChildren<Renderer>(), r => r.enabled);

        // Aimed at an enemy it spins for 0.5 s without firing; by 0.9 s it is shootable, has fired
        // more than once and shows its laser.
        Play("tap TouchToPlay", "wait 0.5");
        Assert.True(minigun.Targeting);
        Assert.Equal(0, Shots());
        Play("wait 0.4");
        Assert.True(minigun.IsShootable);
        Assert.True(Shots() > 1);
        Assert.NotNull(minigun.GetComponentInChildren<Hovl_Laser>());
        Play("wait 1");
        Assert.False(Actor("Enemy01").IsLive);

        Play("wait 1.5");
        // With its target dead it spins down, stops being shootable and drops the laser.
        Assert.False(minigun.IsShootable);
        Assert.Null(minigun.GetComponentInChildren<Hovl_Laser>());

        // On to the other two enemies: the last kill ends the stage though the weapon model was replaced.
        Play("swipe 199 46", "wait 6", "swipe -380 -9", "wait 10");
        Assert.Contains("java: getInstance finishLevel 1", output);
        Assert.True(ui.resultUI.success.activeInHierarchy);
        // The win pays 30 gold.
        Assert.Equal("30", ui.resultUI.goldText.text);
    }

    [Fact]
    public void TheLaunchersParticleHurtsOnlyWithARocketLauncherSelected()
    {
        Launch();
        Actor enemy = Actor("Enemy01");
        LauncherProjectile rocket = new GameObject("Rocket").AddComponent<LauncherProjectile>();
        // A bare rocket with a hit position one unit above the enemy; SendMessage calls its
        // particle callback directly.
        rocket.HitPos = enemy.transform.position + Vector3.up;

        rocket.SendMessage("OnParticleCollision", enemy.gameObject);
        // With the default SVD selected the collision does nothing; once the rocket launcher is
        // selected it deals 150.
        Assert.Equal(100, enemy.health);

        WeaponManager.Instance.SetWeaponData(GameManager.Instance.gameData.GetWeapon("Rocket Launcher"));
        rocket.SendMessage("OnParticleCollision", enemy.gameObject);
        Assert.Equal(-50, enemy.health);
    }

    [Fact]
    public void TheMinigunIsShootableOnlyPastHalfItsTopSpin()
    {
        Launch();
        WeaponManager.Instance.ChangeBonusWeapon();
        MinigunWeapon minigun = WeaponManager.Instance.Minigun;
        minigun.Targeting = true;

        // Fourteen steps leave the spin below half its top speed and 2/30 s more passes it; after
        // a further second, dropping Targeting takes the same span to fall back below half.
        for (int i = 0; i < 14; i++) Engine.Step();
        Assert.False(minigun.IsShootable);
        Engine.Run(2f / 30f);
        Assert.True(minigun.IsShootable);

        Engine.Run(1f);
        minigun.Targeting = false;
        for (int i = 0; i < 14; i++) Engine.Step();
        Assert.True(minigun.IsShootable);
        Engine.Run(2f / 30f);
        Assert.False(minigun.IsShootable);
    }

    [Fact]
    public void ChangeBonusWeaponWithoutABonusWeaponLeavesTheSlotAlone()
    {
        Launch();
        // A null bonus weapon makes ChangeBonusWeapon do nothing: the main slot stays, SVD stays
        // and no minigun is created.
        GameManager.Instance.currentStage.weaponDataB = null;

        WeaponManager.Instance.ChangeBonusWeapon();

        Assert.Equal(WeaponManager.WEAPON_SLOT.WEAPON_MAIN, WeaponManager.Instance.CurrentSlot);
        Assert.Equal("SVD", WeaponManager.Instance.WeaponData.name);
        Assert.Null(WeaponManager.Instance.Minigun);
    }
}
