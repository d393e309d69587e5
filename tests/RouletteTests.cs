/*
 * Plays the roulette bonus stage, reached with LaunchAt(4), and checks its scoring and its end.
 * FireAtNextTarget waits for a live target in front of the scope and then fires. The tests check
 * that each hit target pays its shown points once, that hitting all targets stops the wheel and
 * pays the sum as gold, and that a short preset is topped up. They also check that the stage ends
 * after as many shots as the magazine holds, even if every shot misses.
 */
using System.Linq;
using lorveVel;
using UnityEngine;
using Xunit;

// J10 the roulette bonus stage; the rules it rests on: points topped up, a target pays once, the
// stage ends after the magazine's count of shots.
public class RouletteTests : GameTest
{
    // Waits, as a player would, until a live target comes round in front of the scope, then fires.
    RouletteObject FireAtNextTarget()
    {
        // It waits up to 60 frames and returns null if no live target comes round.
        for (int frame = 0; frame < 60; frame++)
        {
            // A target counts as in front when it is on the near side (z below 0) and between x
            // 0.1 and 0.5.
            RouletteObject front = RouletteStage.Instance.rouletteTargets.FirstOrDefault(t => t.IsLive && t.transform.position.z < 0f && t.transform.position.x > 0.1f && t.transform.position.x < 0.5f);
            if (front)
            {
                Play("tap Fire", "wait 1.5");
                return front;
            }
            Engine.Step();
        }
        return null;
    }

    [Fact]
    public void EachTargetPaysItsPointsAndHittingThemAllWinsThePointsAsGold()
    {
        // The roulette stage starts with its bonus and spin sounds, a looping spin, the SVD, and
        // the inventory button shrunk to scale 0.
        LaunchAt(4);
        RouletteStage roulette = RouletteStage.Instance;
        GameManager game = GameManager.Instance;
        Assert.Equal("Roulette", game.currentStage.name);
        Assert.Contains("sound: StageStartBonus", output);
        Assert.Contains("sound: RouletteSpin", output);
        Assert.True(GameSound.Instance.rouletteSpin.isPlaying && GameSound.Instance.rouletteSpin.loop);
        Assert.Equal("SVD", WeaponManager.Instance.WeaponData.name);
        Assert.Equal(Vector3.zero, game.UI.inventoryButton.transform.localScale);
        // The points are read before any hit, because a hit target's text turns to "0".
        int[] points = roulette.rouletteTargets.Select(t => int.Parse(t.pointText.text)).ToArray();
        Vector3 first = roulette.rouletteTargets[0].transform.position;

        Play("tap TouchToPlay", "wait 1", "tap Aim", "wait 1");
        // After aiming, the first target has moved, so the wheel turns.
        Assert.NotEqual(first, roulette.rouletteTargets[0].transform.position);

        int won = 0;
        for (int i = 0; i < points.Length; i++)
        {
            // Each shot must add exactly one RouletteHit and raise the stage point total by that
            // target's starting points.
            int hits = output.Count(line => line == "sound: RouletteHit");
            RouletteObject target = FireAtNextTarget();
            won += points[System.Array.IndexOf(roulette.rouletteTargets, target)];
            Assert.Equal("0", target.pointText.text);
            Assert.Equal(hits + 1, output.Count(line => line == "sound: RouletteHit"));
            Assert.Equal(won, StageManager.Instance.point);
            // The first hit shows its points as "+ " followed by the running total.
            if (i == 0) Assert.Equal("+ " + won, roulette.rouletteGoldUI.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        // Once every target is hit, the wheel stays still and its sound stops, and the result pays
        // the summed points as gold.
        Vector3 stopped = roulette.rouletteTargets[0].transform.position;
        Play("wait 10");
        Assert.Equal(stopped, roulette.rouletteTargets[0].transform.position);
        Assert.False(GameSound.Instance.rouletteSpin.isPlaying);
        Assert.True(game.UI.resultUI.success.activeInHierarchy);
        Assert.Equal(won.ToString(), game.UI.resultUI.goldText.text);
        Assert.Equal(won, LocalFile.Instance.GameOptionData.gold);
    }

    [Fact]
    public void APresetWithFewerPointsThanTargetsIsToppedUpWithTens()
    {
        // A stage is built by hand with one preset point and four targets, and one engine step
        // lets it fill in their texts.
        RouletteStage stage = new GameObject("Bonus").AddComponent<RouletteStage>();
        stage.roulettePoints = new[] { "300" };
        stage.rouletteTargets = new RouletteObject[4];
        for (int i = 0; i < stage.rouletteTargets.Length; i++)
        {
            stage.rouletteTargets[i] = new GameObject("Target").AddComponent<RouletteObject>();
            stage.rouletteTargets[i].pointText = stage.rouletteTargets[i].gameObject.AddComponent<TextMesh>();
        }

        Engine.Step();

        Assert.Equal("300", stage.rouletteTargets[0].pointText.text);
        foreach (RouletteObject target in stage.rouletteTargets.Skip(1))
        {
            int point = int.Parse(target.pointText.text);
            // The preset "300" goes to the first target, and each target beyond the presets gets a
            // multiple of ten from 10 to 90.
            Assert.True(point >= 10 && point <= 90 && point % 10 == 0, target.pointText.text);
        }
    }

    [Fact]
    public void ATargetPaysOnce()
    {
        LaunchAt(4);
        RouletteObject target = RouletteStage.Instance.rouletteTargets[0];
        int point = int.Parse(target.pointText.text);

        // The same target is damaged twice, two seconds apart: its points count once, one hit
        // sound plays, and the stage goes on because other targets remain.
        target.CalculateDamage(60);
        Play("wait 2");
        target.CalculateDamage(60);
        Play("wait 2");

        Assert.Equal(point, StageManager.Instance.point);
        Assert.Single(output, line => line == "sound: RouletteHit");
        Assert.False(target.IsLive);
        Assert.False(GameManager.Instance.IsGameFinished);
    }

    [Fact]
    public void TheStageEndsAfterTheMagazinesCountOfShotsEvenWithTargetsLeft()
    {
        LaunchAt(4);
        RouletteStage roulette = RouletteStage.Instance;
        int magazine = WeaponManager.Instance.WeaponData.bulletPerMagazine;
        // The swipe moves the aim, and every target is still live at the end, so all the shots
        // miss.
        Play("tap TouchToPlay", "wait 1", "tap Aim", "wait 1", "swipe 0 -400");

        // Every shot but the last leaves the stage running, and the last one ends it at once.
        for (int i = 1; i < magazine; i++) Play("tap Fire", "wait 1.5");
        Assert.False(GameManager.Instance.IsGameFinished);
        Play("tap Fire");

        Assert.True(GameManager.Instance.IsGameFinished);
        // The end stops the wheel and its sound immediately, and the result shows a win with 0
        // gold.
        Assert.Equal(0f, roulette.rouletteSpeed);
        Assert.False(GameSound.Instance.rouletteSpin.isPlaying);
        Assert.All(roulette.rouletteTargets, t => Assert.True(t.IsLive));
        Play("wait 10");
        Assert.True(GameManager.Instance.UI.resultUI.success.activeInHierarchy);
        Assert.Equal("0", GameManager.Instance.UI.resultUI.goldText.text);
    }
}
