/*
 * Launches stages 2 and 3 and follows enemies over time: losing the stage at the HP boxes, the
 * crouch loop, the drone's route, drop contacts, the ladder's goal and attack timing. Marks, added
 * to an animator's object, logs each animation event it receives with Time.time. MarkStarts adds
 * an event at the start of a named clip, so each time that clip starts it is logged. In looks up
 * stage children by name under the current stage and throws if the name is missing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// J9 enemies and the world: stage 2 lost to the HP boxes; the rules of the tasks, drones, drops,
// the ladder's goal and the attack loop.
public class WorldTests : GameTest
{
    // Records, with their time, the animation events sent to its object.
    class Marks : MonoBehaviour
    {
        /// <summary>
        /// Event names with their times, in the order they arrived.
        /// </summary>
        public readonly List<KeyValuePair<string, float>> got = new List<KeyValuePair<string, float>>();

        /// <summary>
        /// Mark is the function named by the events MarkStarts adds; each one passes the clip's
        /// name.
        /// </summary>
        void Mark(string what) { got.Add(new KeyValuePair<string, float>(what, Time.time)); }

        /// <summary>
        /// Logs every attack event as "attack", which the attack-cycle test times.
        /// </summary>
        void OnActorAttack() { Mark("attack"); }
    }

    static T In<T>(string name) where T : Component
    {
        return GameManager.Instance.currentStage.transform.Find(name).GetComponent<T>();
    }

    // Each start of the state's clip sends Mark(state) to the animator's object.
    static Marks MarkStarts(Animator animator, string clip)
    {
        // Array.Find returns null for an unknown clip name, and the AddEvent call then throws,
        // which fails the test.
        System.Array.Find(animator.runtimeAnimatorController.animationClips, c => c.name == clip)
            .AddEvent(new AnimationEvent { time = 0f, functionName = "Mark", stringParameter = clip });
        // Reuses a Marks component already on the object, so marks from several clips on one
        // animator go into one list.
        return animator.GetComponent<Marks>() ?? animator.gameObject.AddComponent<Marks>();
    }

    [Fact]
    public void EnemiesReachTheHPBoxesAndDestroyingTheLastOneLosesTheStage()
    {
        LaunchAt(2);
        GameManager game = GameManager.Instance;
        HPBox first = In<HPBox>("HPBox01"), last = In<HPBox>("HPBox02");
        Enemy climber = In<Enemy>("Climber01");

        // After 12 s on stage 2 the climber has stopped climbing above y 4, and the first box has
        // dropped below its 20 health to an even value.
        Play("tap TouchToPlay", "wait 12");

        Assert.False(climber.climbing);
        Assert.True(climber.transform.position.y > 4f);
        Assert.True(first.health < 20 && first.health % 2 == 0);
        Assert.True(Printed("sound: BoxHit"));
        Assert.False(game.IsGameFinished);

        // One box lost with another standing: the stage goes on.
        StepUntil(() => !first.gameObject.activeSelf);
        Assert.True(!first.gameObject.activeSelf && last.gameObject.activeSelf);
        Assert.False(game.IsGameFinished);

        // Another 20 s let the enemies destroy the last box; only then is the stage finished, with
        // the failed panel shown and its sound played.
        Play("wait 20");

        Assert.False(first.gameObject.activeSelf);
        Assert.False(last.gameObject.activeSelf);
        Assert.True(game.IsGameFinished);
        Assert.True(game.UI.resultUI.failed.activeSelf);
        Assert.Contains("sound: StageFailed", output);
    }

    [Fact]
    public void CrouchLoopStopsWhenTheEnemyDies()
    {
        Launch();
        Enemy crouching = In<Enemy>("Enemy02");
        Marks marks = MarkStarts(crouching.GetComponentInChildren<Animator>(), "StandingToCrouched");

        // Six seconds let the crouch clip start at least twice; after the kill, eight more seconds
        // add no further starts.
        Play("wait 6");
        int before = marks.got.Count;
        crouching.OnTriggerDamage(1000);
        Play("wait 8");

        Assert.True(before >= 2);
        Assert.Equal(before, marks.got.Count);
    }

    [Fact]
    public void DroneExGoesBackAndForthOverItsTargets()
    {
        LaunchAt(3);
        DroneEx drone = In<DroneEx>("DroneEx");
        // A high speed and turn rate let the drone cover its route within the 600 frames stepped
        // below.
        drone.speed = 6f;
        drone.rotationSpeed = 720f;
        List<int> visits = new List<int>();
        for (int frame = 0; frame < 30 * 20; frame++)
        {
            Engine.Step();
            for (int i = 0; i < drone.targets.Length; i++)
            {
                Vector3 d = drone.targets[i].transform.position - drone.transform.position;
                d.y = 0f;
                // A target counts as visited when the drone is within 1 unit on the ground plane;
                // a repeat of the latest visit is dropped, so the list records arrivals in order.
                if (d.magnitude < 1f && (visits.Count == 0 || visits[visits.Count - 1] != i)) visits.Add(i);
            }
        }

        Assert.Equal(new[] { 0, 1, 2, 1, 0, 1, 2 }, visits.Take(7));
    }

    [Fact]
    public void DropCountsItsContactsAndIgnoresHPBoxes()
    {
        LaunchAt(2);
        Play("tap TouchToPlay", "wait 1");
        Enemy walker = In<Enemy>("Walker01");
        HPBox box = In<HPBox>("HPBox01");

        // A still trigger inside the box: one count would end it.
        DropObject inBox = Drop("InBox", box.transform.position, 1, true);
        // Beside the head, over the enemy's trigger sphere.
        DropObject once = Drop("Once", walker.transform.position + new Vector3(0.6f, 3f, 0f), 1);
        Play("wait 1.5");

        // The box is passed over: no count, no end; an enemy's trigger counts two, which ends a
        // drop of one contact too.
        Assert.True(inBox.gameObject.activeSelf);
        // 20 is the box's health before any hit.
        Assert.Equal(20, box.health);
        Assert.False(walker.IsLive);
        Assert.False(once.gameObject.activeSelf);
    }

    static DropObject Drop(string name, Vector3 position, int count, bool still = false)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = 0.2f;
        sphere.isTrigger = still;
        // A still drop is a kinematic trigger; otherwise it falls as a non-kinematic rigid body
        // with a solid collider.
        go.AddComponent<Rigidbody>().isKinematic = still;
        DropObject drop = go.AddComponent<DropObject>();
        drop.collisionCount = count;
        drop.Drop();
        return drop;
    }

    [Fact]
    public void GoalTakesEachLiveClimbingEnemyOnce()
    {
        LaunchAt(2);
        Play("tap TouchToPlay", "wait 0.1");
        GoalObj goal = In<GoalObj>("Goal02");
        Enemy climbing = In<Enemy>("Walker01"), dead = In<Enemy>("Walker02"), walking = In<Enemy>("Thrower");
        Marks climbed = MarkStarts(climbing.GetComponentInChildren<Animator>(), "ClimbingEnd");
        // Each of the three is placed at the goal with its coroutines stopped so nothing moves it
        // away; the walking enemy is the one not flagged as climbing.
        foreach (Enemy enemy in new[] { climbing, dead, walking })
        {
            enemy.gameObject.SetActive(true);
            enemy.StopAllCoroutines();
            // Head and body inside the goal at once.
            enemy.transform.position = goal.transform.position + Vector3.down * 1.6f;
            enemy.climbing = enemy != walking;
        }
        dead.health = 0;

        Play("wait 3");

        // The stand-up runs once, and only for the live climber.
        Assert.Single(climbed.got);
        Assert.False(climbing.climbing);
        // The dead enemy keeps its climbing flag, because the goal passed it over.
        Assert.True(dead.climbing);
    }

    [Fact]
    public void AttackCycleIsTheDelayPlusTheAttackClip()
    {
        LaunchAt(3);
        Enemy batterer = In<Enemy>("Enemy02");
        // Marks on the animator's object logs each OnActorAttack event with its time.
        Marks marks = batterer.GetComponentInChildren<Animator>().gameObject.AddComponent<Marks>();
        CastleHitObject castle = In<CastleHitObject>("Castle");

        Play("tap TouchToPlay", "wait 14");

        float[] times = marks.got.Select(m => m.Value).ToArray();
        Assert.True(times.Length >= 3);
        // Each gap between attacks equals the 3 s delay plus the 1.2 s attack clip, to one decimal
        // place.
        for (int i = 1; i < times.Length; i++) Assert.Equal(3f + 1.2f, times[i] - times[i - 1], 1);
        // Each logged attack takes 2 from the castle's 20.
        Assert.Equal(20 - 2 * times.Length, castle.health);
    }
}
