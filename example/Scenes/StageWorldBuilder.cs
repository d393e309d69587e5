using System.Linq;
using EPOOutline;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

// The stage scene's world: camera, controller, effects, sounds, the final-shot and last-dance
// managers, the avatar prefab and `Stages` with its numbered stages.
public static class StageWorldBuilder
{
    // The controller's pivot, which the camera always faces: the chest of stage 1's first enemy.
    // Each camera spot of a stage lies on one line through it, so the zoomed view looks there.
    static readonly Vector3 Pivot = new Vector3(0f, 1.2f, 0f);
    static readonly Vector3 Back = new Vector3(0f, 1f, -7f);

    static RuntimeAnimatorController humanoid;

    // A scene of its own (the roulette's) hands in the builder of its `Stages`.
    public static void Create(GameManager manager, System.Action<Transform> ownStages = null)
    {
        Camera camera = Build.Obj<Camera>("Main Camera", null, Pivot + Back * 5.6f);
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<Outliner>();

        manager.gameController = Controller();
        manager.deadMaterial = Build.Material("Dead", Color.gray);
        manager.userCharacterPrefab = Avatar();

        Build.Obj<EasyTouch>("EasyTouch");
        Effects();
        GameSound sound = Build.Obj<GameSound>("GameSound");
        Build.Sounds(sound, Build.Capitalised);
        sound.bgm.loop = true;
        sound.bgm.playOnAwake = true;
        DirectManager direct = Build.Obj<DirectManager>("DirectManager");
        ParticleCollisionInstance finalBullet = Build.Prefab<ParticleCollisionInstance>("Final Bullet");
        finalBullet.effectsOnCollision = new[] { Build.Effect("Final Impact") };
        direct.projectilePrefab = finalBullet.gameObject;
        direct.cameraMoveTime = 1.5f;
        LastDanceManager dance = Build.Obj<LastDanceManager>("LastDanceManager");
        dance.cameraMoveTime = 1f;
        dance.cameraRotateTime = 1f;

        humanoid = ActorController("Humanoid", new[] { "isWalking", "isRunning", "isSprinting" }, "throw=ZombieAttack");
        Transform stages = Build.Obj("Stages").transform;
        if (ownStages != null)
        {
            ownStages(stages);
            return;
        }
        Stage1(stages);
        // Stage 1's bonus weapon: the minigun button in its intro.
        stages.Find("00001").GetComponent<Stage>().weaponDataB = manager.gameData.GetWeapon("Minigun");
        DefenceAirStagesBuilder.Create(stages);
    }

    static GameController Controller()
    {
        GameController controller = Build.Obj<GameController>("GameController", null, Pivot);
        controller.cameraDistance = new Vector3(30f, 60f, Back.magnitude * 5.6f);
        controller.maxTransDistance = 16f;
        controller.rotateAngleVertical = new Vector3(-30f, 45f, Mathf.Atan2(Back.y, -Back.z) * Mathf.Rad2Deg);
        controller.fovRange = new Vector3(40f, 60f, 60f);
        controller.fovSpare = 10f;
        // GameAiming turns yaw within the "vertical" limits and pitch within the "horizontal" ones.
        controller.aimingAngleVerticalMin = controller.aimingAngleVerticalMax = 40f;
        controller.aimingAngleHorizontalMin = controller.aimingAngleHorizontalMax = 20f;
        GameObject go = controller.gameObject;
        go.AddComponent<GameControlViewImpl>();
        go.AddComponent<GameControlZoom>().enabled = false;
        go.AddComponent<GameControlFov>();
        go.AddComponent<GameControlRotate>();
        go.AddComponent<GameControlTrans>();
        go.AddComponent<GameControlShot>();
        go.AddComponent<QuickPinch>();
        go.AddComponent<QuickTwist>();
        go.AddComponent<QuickSwipe>();
        go.AddComponent<Quick2FSwipe>();
        return controller;
    }

    static void Effects()
    {
        GameEffect effect = Build.Obj<GameEffect>("GameEffect");
        effect.hitImpactPrefabs = new[] { Build.Effect("Hit Impact").transform };
        effect.muzzleEffectPrefabs = new[] { Build.Effect("Muzzle Flash", 0.2f).transform };
        effect.deadEffectPrefabs = new[] { Build.Effect("Dead Smoke", 2f) };
        effect.explosiveEffectPrefabs = Build.Effect("Explosion", 2f);
        effect.explosiveEffectPrefabs2 = Build.Effect("Big Explosion", 2f);
        effect.gameFinishedEffectPrefabs = Build.Effect("Confetti", 3f);
        effect.cfxrCollisionHitEffectPrefab = Build.Effect("CFXR Collision Hit");
        effect.cfxrBulletHitEffectPrefab = Build.Effect("CFXR Bullet Hit");
        effect.cfxrExplosionEffectPrefab = Build.Effect("CFXR Explosion", 2f);
        effect.hpBoxHitEffectPrefab = Build.Effect("HPBox Hit");
        effect.hpBoxDestroyEffectPrefab = Build.Effect("HPBox Destroy", 2f);
        effect.enemyDeadEffectPrefab = Build.Effect("Enemy Dead", 2f);
    }

    // The player's avatar: animator and body IK at the root, the aura, the skinned `mesh` the
    // skin replaces, and the weapon spot on the chest bone.
    static GameObject Avatar()
    {
        GameObject avatar = Build.Prefab("Player");
        avatar.AddComponent<Animator>().runtimeAnimatorController = Build.Controller("Player", new string[0],
            "Idle", "Aim Rifle Turn:0.5", "Reload:1.5", "Quick180Turn:0.8", "Applause:3", "Hip Hop Dancing:4", "Salsa Dancing:4");
        avatar.AddComponent<BodyIKControl>().ikActive = true;
        Build.Obj<ParticleSystem>("Aura", avatar.transform);
        Build.Obj<SkinnedMeshRenderer>("mesh", avatar.transform);
        Transform chest = Build.Obj("Chest", avatar.transform, new Vector3(0f, 1.3f, 0f)).transform;
        Build.Obj<AttackWeaponSpot>("WeaponSpot", chest, new Vector3(0.25f, -0.1f, 0.35f));
        return avatar;
    }

    public static Transform Spot(string name, Transform parent, Vector3 position, float pitch = 0f, float yaw = 0f)
    {
        Transform t = Build.Obj(name, parent, position).transform;
        t.localRotation = Quaternion.Euler(pitch, yaw, 0f);
        return t;
    }

    // A fly route: its control points under the FlyPathRoute that draws its curve in the editor.
    public static Transform FlyRoute(string name, Transform parent, params Vector3[] points)
    {
        FlyPathRoute route = Build.Obj<FlyPathRoute>(name, parent);
        Transform[] controls = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++) controls[i] = Build.Obj("Point" + i, route.transform, points[i]).transform;
        Build.Set(route, "controlPoints", controls);
        return route.transform;
    }

    // A stage with its camera spots on the line through the pivot, the ground and the player's
    // rooftop.
    public static Stage Stage(string name, Transform stages)
    {
        Stage stage = Build.Obj<Stage>(name, stages);
        Transform t = stage.transform;
        stage.attachCameraTrans = Spot("AttachCamera", t, Pivot + Back * 5.6f);
        stage.secondCameraTrans = Spot("SecondCamera", t, Pivot + Back * 5f);
        stage.zoomCameraTrans = Spot("ZoomCamera", t, Pivot + Back * 4.2f);
        stage.battlefieldTrans = Spot("Battlefield", t, Pivot);
        stage.startSpot = Spot("StartSpot", t, new Vector3(0.8f, 4.4f, -34f));
        stage.lastDanceCameraTrans = Spot("LastDanceCamera", t, new Vector3(0.8f, 5.8f, -31f), 10f, 180f);
        stage.inventoryCameraTrans = Spot("InventoryCamera", t, new Vector3(0.8f, 5.8f, -31.5f), 10f, 180f);
        Ground("Ground", t, "Plane", Vector3.zero, new Vector3(10f, 1f, 10f));
        Ground("Rooftop", t, "Cube", new Vector3(0f, 2.2f, -36f), new Vector3(8f, 4.4f, 8f));
        return stage;
    }

    // Stage 1, a sniper stage: the player on a rooftop; below, a standing enemy where the view
    // first looks, a crouching one, a far one, the VIP walking his path and two barrels.
    static void Stage1(Transform stages)
    {
        Stage stage = Stage("00001", stages);
        Transform t = stage.transform;
        stage.playTime = -1f;

        Material enemy = Build.Material("Enemy", new Color(0.6f, 0.2f, 0.2f));
        Enemy("Enemy01", t, Vector3.zero, 180f, enemy);
        Enemy("Enemy02", t, new Vector3(-7f, 0f, 10f), 160f, enemy).gameObject.AddComponent<TaskType003>().delayTime = 2f;
        // The far one takes two head shots, so three head hits in a row can leave an enemy standing.
        Enemy far = Enemy("Enemy03", t, new Vector3(8f, 0f, 14f), 200f, enemy);
        far.health = far.maxHealth = 200;

        NPC vip = Humanoid(Build.Obj<NPC>("VIP", t, new Vector3(-5f, 0f, 20f)), Build.Material("VIP", Color.white));
        vip.health = 50;
        vip.speed = 1.2f;
        Text help = Build.Text("VIPMessage", Build.Prefabs, "HELP!");
        help.gameObject.AddComponent<UIParticleSystem>();
        vip.headMessageCanvasEffect = help.gameObject;
        vip.headMessageCanvasEffectOffset = new Vector3(0f, 0.6f, 0f);
        MovePath path = vip.gameObject.AddComponent<MovePath>();
        path.rotationSpeed = 360f;
        path.stopDistance = 0.3f;
        path.t = new[] { Spot("VIPPath1", t, new Vector3(5f, 0f, 20f)), Spot("VIPPath2", t, new Vector3(-5f, 0f, 20f)) };

        Barrel("Barrel01", t, new Vector3(-6.5f, 0f, 7.5f), 1f);
        Barrel("Barrel02", t, new Vector3(-3.5f, 0f, 6f), 0f);
        // By the VIP's path: its blast hurts him too.
        Barrel("Barrel03", t, new Vector3(0f, 0f, 18.5f), 0f);
        t.Find("Barrel03").GetComponent<ExplosiveObject>().damageNPC = true;
    }

    public static void Ground(string name, Transform parent, string mesh, Vector3 position, Vector3 scale)
    {
        GameObject go = Build.Model(name, parent, mesh, Build.Material(name, Color.gray), position, scale);
        go.AddComponent<MeshCollider>().sharedMesh = go.GetComponent<MeshFilter>().sharedMesh;
    }

    // The characters' controller: the clips the tasks time, and more parameters and states.
    public static RuntimeAnimatorController ActorController(string name, string[] parameters, params string[] states)
    {
        return Build.Controller(name, new[] { "animSpeed", "HitDir" }.Concat(parameters).ToArray(), new[]
        {
            "Idle", "Walking", "Hit Blend Tree:1.5", "Attack=ZombieAttack:1.2", "Scream=ZombieScream:1.5",
            "StartClimbingLadder:1.2", "RunningClimbing", "ClimbingEnd:2", "StandingToCrouched:0.5", "CrouchToStanding:0.5",
        }.Concat(states).ToArray());
    }

    // An enemy turned to `yaw`: as stage 1's with the humanoid animator at its root, or with a
    // controller of its own as the other stages'.
    public static Enemy Enemy(string name, Transform parent, Vector3 position, float yaw, Material material, RuntimeAnimatorController controller = null)
    {
        Enemy enemy = Build.Obj<Enemy>(name, parent, position);
        if (controller == null) Target(Humanoid(enemy, material));
        else Dress(enemy, controller, material);
        enemy.transform.localRotation = Quaternion.Euler(0f, yaw, 0f);
        return enemy;
    }

    // An enemy of the other stages, with its model on a child: the animator and the receiver of
    // its events.
    public static T Dress<T>(T enemy, RuntimeAnimatorController controller, Material material) where T : Enemy
    {
        Animator animator = Build.Obj<Animator>("Model", enemy.transform);
        animator.runtimeAnimatorController = controller;
        animator.gameObject.AddComponent<ActorAnimationEvent>().owner = enemy;
        Target(Body(enemy, animator.transform, material));
        enemy.attackDamage = 2;
        enemy.attackDelay = 1f;
        return enemy;
    }

    // A stage 1 character: the humanoid animator at its root, then its body.
    static T Humanoid<T>(T actor, Material material) where T : Actor
    {
        actor.gameObject.AddComponent<Animator>().runtimeAnimatorController = humanoid;
        return Body(actor, actor.transform, material);
    }

    // A character: tag Actor, a kinematic body at the root (its ragdoll, released at death), a
    // skinned mesh and the hips bone under `model`, a body capsule and a `head` sphere (each with its
    // HitPart, tagged ActorPart for the goals) and the hand bones.
    static T Body<T>(T actor, Transform model, Material material) where T : Actor
    {
        Transform t = actor.transform;
        actor.tag = "Actor";
        actor.ImmediatelyStart = true;
        actor.hudOffset = new Vector3(0f, 0.4f, 0f);
        actor.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        SkinnedMeshRenderer mesh = Build.Obj<SkinnedMeshRenderer>("mesh", model, new Vector3(0f, 0.9f, 0f));
        mesh.transform.localScale = new Vector3(0.6f, 0.9f, 0.6f);
        mesh.sharedMesh = new Mesh { name = "Capsule" };
        mesh.sharedMaterials = new[] { material };
        Build.Obj("Hips", model, new Vector3(0f, 0.9f, 0f));
        CapsuleCollider body = Build.Obj<CapsuleCollider>("body", t);
        body.center = new Vector3(0f, 0.85f, 0f);
        body.radius = 0.3f;
        body.height = 1.5f;
        body.tag = "ActorPart";
        body.gameObject.AddComponent<HitPart>().part = HitPart.Parts.Body;
        SphereCollider head = Build.Obj<SphereCollider>("head", t, new Vector3(0f, 1.7f, 0f));
        head.radius = 0.15f;
        head.tag = "ActorPart";
        head.gameObject.AddComponent<HitPart>().part = HitPart.Parts.Head;
        Build.Obj("hand_l", t, new Vector3(-0.3f, 1f, 0.2f));
        Build.Obj("hand_r", t, new Vector3(0.3f, 1f, 0.2f));
        return actor;
    }

    // An enemy's health and points, and its TargetCollider: a trigger sphere on layer 2.
    static T Target<T>(T enemy) where T : Enemy
    {
        enemy.health = enemy.maxHealth = 100;
        enemy.point = 10;
        SphereCollider target = Build.Obj<SphereCollider>("TargetCollider", enemy.transform, new Vector3(0f, 1f, 0f));
        target.radius = 0.8f;
        target.isTrigger = true;
        target.gameObject.layer = 2;
        target.gameObject.AddComponent<TargetCollider>();
        return enemy;
    }

    // An explosive barrel (tag StaticObject); with a fuse it blinks its blast radius first.
    static void Barrel(string name, Transform parent, Vector3 position, float fuse)
    {
        GameObject go = Build.Model(name, parent, "Cylinder", Build.Material("Barrel", Color.red), position + new Vector3(0f, 0.6f, 0f), new Vector3(0.8f, 0.6f, 0.8f));
        go.tag = "StaticObject";
        go.AddComponent<CapsuleCollider>();
        ExplosiveObject barrel = go.AddComponent<ExplosiveObject>();
        barrel.health = 1;
        barrel.damage = 200;
        barrel.damageRadius = 4f;
        barrel.damageDelay = 0.1f;
        barrel.explosiveDelay = fuse;
        barrel.effectOffset = new Vector3(0f, 0.5f, 0f);
        if (fuse > 0f)
        {
            barrel.dynamiteBlink = Build.Model("Blink", go.transform, "Sphere", Build.Material("Blink", Color.red)).AddComponent<DynamiteBlink>();
        }
    }
}
