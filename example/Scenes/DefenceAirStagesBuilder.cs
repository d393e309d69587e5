using UnityEngine;

// Stages 00002 (defence), 00003 (air) and 00005 (boss) of the stage scene, built inactive.
// The camera spots lie on the line through the controller's pivot, as stage 1's do.
public static class DefenceAirStagesBuilder
{
    public static void Create(Transform stages)
    {
        Add("00002", stages, Defence);
        Add("00003", stages, Air);
        Add("00005", stages, BossStage);
    }

    static void Add(string name, Transform stages, System.Action<Stage> build)
    {
        Stage stage = StageWorldBuilder.Stage(name, stages);
        build(stage);
        stage.gameObject.SetActive(false);
    }

    // Stage 5, the table's last row: the Boss (300 health) stands where the zoomed view first
    // looks, so `Fire` without a swipe hits him.
    static void BossStage(Stage stage)
    {
        Boss boss = StageWorldBuilder.Dress(Build.Obj<Boss>("Boss", stage.transform, Vector3.zero), Zombie("Boss"), Build.Material("Boss", new Color(0.5f, 0.2f, 0.2f)));
        boss.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        boss.health = boss.maxHealth = 300;
        boss.point = 50;
    }

    // Stage 2, defence: two HP boxes on a rampart (top at y 4); three climbers scream, climb the
    // ladders to the goal at the top and walk to the boxes; two walkers on the rampart go there
    // too; a thrower on the ground throws rocks at the camera; a sign faces the camera.
    static void Defence(Stage stage)
    {
        Transform t = stage.transform;
        stage.playTime = -1f;
        StageWorldBuilder.Ground("Rampart", t, "Cube", new Vector3(0f, 2f, 8f), new Vector3(16f, 4f, 6f));
        stage.hpBoxs.Add(Box("HPBox01", t, new Vector3(0f, 4.75f, 7f)));
        stage.hpBoxs.Add(Box("HPBox02", t, new Vector3(0f, 4.75f, 9f)));

        RuntimeAnimatorController zombie = Zombie("Zombie");
        Material skin = Build.Material("Zombie", new Color(0.3f, 0.5f, 0.3f));
        float[] ladders = { -4f, 0.5f, 4f };
        for (int i = 0; i < ladders.Length; i++)
        {
            float x = ladders[i];
            Build.Model("Ladder0" + (i + 1), t, "Cube", Build.Material("Ladder", Color.yellow), new Vector3(x, 2.25f, 3.6f), new Vector3(0.6f, 4.5f, 0.1f));
            BoxCollider goal = Build.Obj<BoxCollider>("Goal0" + (i + 1), t, new Vector3(x, 4.6f, 3.6f));
            goal.size = new Vector3(2f, 0.6f, 4f);
            goal.isTrigger = true;
            goal.gameObject.AddComponent<GoalObj>();
            // Facing the camera at the ladder's foot; the climb starts 0.75 ahead, on the ladder.
            Enemy climber = StageWorldBuilder.Enemy("Climber0" + (i + 1), t, new Vector3(x, 0f, 4.35f), 180f, skin, zombie);
            climber.gameObject.AddComponent<TaskType001>();
            climber.ImmediatelyStart = false;
            climber.spawnDelay = 0.5f + i * 1.5f;
        }
        for (int i = 0; i < 2; i++)
        {
            Enemy walker = StageWorldBuilder.Enemy("Walker0" + (i + 1), t, new Vector3(i == 0 ? -7f : 7f, 4f, 10f), i == 0 ? 90f : 270f, skin, zombie);
            walker.attack = true;
            walker.spawnDelay = 8f + i * 4f;
        }

        Build.Model("Sign", t, "Quad", Build.Material("Sign", Color.white), new Vector3(-6f, 5.5f, 6f), new Vector3(2f, 1f, 1f)).AddComponent<ObjectBillboard>();

        GameObject rock = Build.Model("Rock", Build.Prefabs, "Sphere", Build.Material("Rock", Color.gray), default(Vector3), Vector3.one * 0.4f);
        rock.AddComponent<ThrowSimulation>().throwImpact = ThrowSimulation.ThrowImpact.ShakePosition;
        Enemy thrower = StageWorldBuilder.Enemy("Thrower", t, new Vector3(6f, 0f, 1f), 200f, skin, Build.Controller("Thrower", new[] { "animSpeed", "HitDir" }, "Idle", "throw=Shooting Arrow:1.6", "Hit Blend Tree:1.5"));
        TaskType002 task = thrower.gameObject.AddComponent<TaskType002>();
        task.throwPrefab = rock;
        task.throwDelayTime = 3f;
        thrower.ImmediatelyStart = false;
        thrower.spawnDelay = 2f;
    }

    // Stage 3, air: a flyer on two routes firing at the camera, a parachutist, two enemies
    // battering the castle, one standing close to the camera, a runner who screams at the end of
    // his path; a Drone (with gold) and a DroneEx carry loads over them; 90 seconds to play.
    static void Air(Stage stage)
    {
        Transform t = stage.transform;
        stage.playTime = 90f;
        Material skin = Build.Material("Soldier", new Color(0.4f, 0.4f, 0.6f));
        RuntimeAnimatorController soldier = Zombie("Soldier");

        GameObject castle = Build.Model("Castle", t, "Cube", Build.Material("Castle", Color.gray), new Vector3(0f, 2f, 10f), new Vector3(4f, 4f, 4f));
        castle.AddComponent<BoxCollider>();
        CastleHitObject hit = castle.AddComponent<CastleHitObject>();
        hit.health = 20;
        hit.flagpoleObj = Build.Model("Flag", castle.transform, "Cube", Build.Material("Flag", Color.blue), new Vector3(0f, 1.2f, 0f), new Vector3(0.1f, 0.1f, 0.2f)).transform;
        hit.poleLengthMin = 0.5f;
        hit.poleLengthMax = 1.2f;
        stage.castleHitObjects.Add(hit);

        Enemy near = StageWorldBuilder.Enemy("Enemy01", t, new Vector3(0f, 0f, -12f), 180f, skin, soldier);
        foreach (float x in new[] { -1f, 1f })
        {
            Enemy batterer = StageWorldBuilder.Enemy(x < 0f ? "Enemy02" : "Enemy03", t, new Vector3(x, 0f, 6.5f), 0f, skin, soldier);
            batterer.standAttack = true;
            batterer.attackDamage = 1;
            batterer.attackDelay = 3f;
        }

        Enemy para = StageWorldBuilder.Enemy("Parachutist", t, new Vector3(-6f, 16f, 8f), 180f, skin, soldier);
        TaskType004 fall = para.gameObject.AddComponent<TaskType004>();
        fall.speed = 0.3f;
        fall.gravity = -1f;
        fall.verticalAngle = fall.horizontalAngle = 10f;
        fall.verticalSpeed = fall.horizontalSpeed = 1f;
        fall.parachute = Build.Model("Parachute", para.transform, "Sphere", Build.Material("Parachute", Color.white), new Vector3(0f, 3f, 0f), new Vector3(3f, 1f, 3f));
        para.ImmediatelyStart = false;
        para.spawnDelay = 1f;

        Flyer(t, skin);
        Enemy runner = StageWorldBuilder.Enemy("Runner", t, new Vector3(-9f, 0f, 0f), 90f, skin, soldier);
        runner.speed = 1.5f;
        MovePathAnimation path = runner.gameObject.AddComponent<MovePathAnimation>();
        path.rotationSpeed = 360f;
        path.stopDistance = 0.3f;
        path.animationName = "Scream";
        path.t = new[] { StageWorldBuilder.Spot("RunnerPath1", t, new Vector3(-5f, 0f, 1f)), StageWorldBuilder.Spot("RunnerPath2", t, new Vector3(-3f, 0f, 4f)) };

        Drone drone = Carrier<Drone>("Drone", t, new Vector3(-13f, 2.9f, -12f), 90f, DropObject.DropType.Physics, 2f, 60f);
        drone.gold = 30;
        DroneEx droneEx = Carrier<DroneEx>("DroneEx", t, new Vector3(5f, 5f, 6.5f), 270f, DropObject.DropType.FreefallExplosion, 1.5f, 120f);
        droneEx.targets = new[] { near, t.Find("Enemy02").GetComponent<Enemy>(), t.Find("Enemy03").GetComponent<Enemy>() };
    }

    static void Flyer(Transform t, Material skin)
    {
        RuntimeAnimatorController controller = Build.Controller("Flyer", new[] { "animSpeed" }, "Idle", "Projectile_Attack:1", "Hit Blend Tree:1.5");
        Event(controller, "Projectile_Attack", 0.5f, "OnFlyProjectileAttack");
        FlyEnemy flyer = StageWorldBuilder.Dress(Build.Obj<FlyEnemy>("Flyer", t, new Vector3(-8f, 7f, 4f)), controller, skin);
        flyer.speed = 0.2f;
        flyer.attackDelay = 3f;
        Build.Obj<GizmoPosition>("Mouth", flyer.transform, new Vector3(0f, 1.7f, 0.3f));
        ParticleCollisionInstance fireball = Build.Prefab<ParticleCollisionInstance>("Fireball");
        fireball.effectsOnCollision = new[] { Build.Effect("Fireball Impact") };
        flyer.projectilePrefab = fireball.gameObject;
        flyer.routes = new[]
        {
            StageWorldBuilder.FlyRoute("Route1", t, new Vector3(-8f, 7f, 4f), new Vector3(-4f, 9f, 0f), new Vector3(4f, 9f, 0f), new Vector3(8f, 7f, 4f)),
            StageWorldBuilder.FlyRoute("Route2", t, new Vector3(8f, 7f, 4f), new Vector3(4f, 5f, 8f), new Vector3(-4f, 5f, 8f), new Vector3(-8f, 7f, 4f)),
        };
    }

    // A drone (tag StaticObject, one shot) carrying its load below it: the load's collider is off
    // and its body still until the drop.
    static T Carrier<T>(string name, Transform parent, Vector3 position, float yaw, DropObject.DropType type, float speed, float turn) where T : StaticObject
    {
        GameObject go = Build.Model(name, parent, "Cube", Build.Material("Drone", Color.black), position, new Vector3(1f, 0.3f, 1f));
        go.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        go.tag = "StaticObject";
        go.AddComponent<BoxCollider>();
        T drone = go.AddComponent<T>();
        drone.health = 1;
        GameObject load = Build.Model("Load", go.transform, "Sphere", Build.Material("Load", Color.red), new Vector3(0f, -1.5f, 0f), new Vector3(0.4f, 1.3f, 0.4f));
        load.AddComponent<SphereCollider>().enabled = false;
        Rigidbody body = load.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = type != DropObject.DropType.Physics;
        DropObject drop = load.AddComponent<DropObject>();
        drop.dropType = type;
        drop.damage = 999;
        // On an enemy: its trigger counts two, a touch of its body one more.
        drop.collisionCount = 3;
        if (type == DropObject.DropType.FreefallExplosion) drop.radius = 3f;
        Build.Set(drone, "speed", speed);
        Build.Set(drone, "rotationSpeed", turn);
        Build.Set(drone, "dropObj", drop);
        return drone;
    }

    // An HP box (tag HPBox) with its box collider and a model the outline follows.
    static HPBox Box(string name, Transform parent, Vector3 position)
    {
        GameObject go = Build.Model(name, parent, "Cube", Build.Material("HPBox", new Color(0.6f, 0.4f, 0.2f)), position, Vector3.one * 1.5f);
        go.tag = "HPBox";
        go.AddComponent<BoxCollider>();
        HPBox box = go.AddComponent<HPBox>();
        box.health = 20;
        return box;
    }

    // The enemies' controller: clips the tasks time, with OnActorAttack in the attack clip.
    static RuntimeAnimatorController Zombie(string name)
    {
        RuntimeAnimatorController controller = StageWorldBuilder.ActorController(name, new string[0]);
        Event(controller, "ZombieAttack", 0.6f, "OnActorAttack");
        return controller;
    }

    static void Event(RuntimeAnimatorController controller, string clip, float time, string function)
    {
        System.Array.Find(controller.animationClips, c => c.name == clip).AddEvent(new AnimationEvent { time = time, functionName = function });
    }
}
