/*
 * Runs one stage scene from setup to result. Start builds the camera filters, stage, weapons,
 * actors, static objects, user avatar and UI, in an order where currentStage and the UI exist
 * before anything reads them. Nothing advances until OnFirstTouch: it moves the camera, starts the
 * play-time countdown and lets Update run actor spawn timers. Shots and explosions go through the
 * shared actors, enemys and staticObjs lists, and then CheckGameEndRule decides whether
 * GameFinished runs its single finish sequence. Paused switches actor AI, and IsGameFinished makes
 * the finish happen only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using lorveVel;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to the most recently woken instance, so other objects can reach it from
    /// their own Start.
    /// </summary>
    public static GameManager Instance;
    public GameController gameController;
    public Transform canvasBase;
    public Transform allwaysVisible;

    [Header("씬에 있는 것 넣어야됨")]
    public GameObject sceneSyncer;

    public GameData gameData;
    [HideInInspector]
    public List<Actor> actors;
    [HideInInspector]
    public List<Enemy> enemys;
    [HideInInspector]
    public List<StaticObject> staticObjs;
    [HideInInspector]
    public Stage currentStage;
    [HideInInspector]
    public GameUI UI;
    public Material deadMaterial;
    public WeaponSound WeaponSound { get { return WeaponManager.Instance.WeaponSound; } }

    public int feverTimeCount = 3;

    private CameraFilterPack_Drawing_Manga_FlashWhite mangaFlashFilter;
    private CameraFilterPack_Blur_Radial_Fast radialBlurFilter;
    private CameraFilterPack_Vision_Rainbow rainbowFilter;

    [HideInInspector]
    public bool IsFeverTime;
    /// <summary>
    /// Stays false until OnFirstTouch, so Update skips the spawn timers and VIP popup during the
    /// intro.
    /// </summary>
    private bool isFirstTouch;

    [Header("임시")]
    public GameObject userCharacterPrefab;
    private GameObject userActor;

    /// <summary>
    /// Starting HP from the inspector; Initialized copies it into maxHealth, so the HP bar shows
    /// health / maxHealth (10 and UpdateHP(-3) gives 7, a bar of 0.7).
    /// </summary>
    public int health = 10;
    [HideInInspector]
    public int bulletCount = 10;
    private int maxHealth = 10;
    private bool isPaused;
    /// <summary>
    /// Setting this also calls SetActiveAI with the opposite value, so pausing stops AI on active
    /// actors and unpausing resumes it.
    /// </summary>
    public bool Paused
    {
        get { return isPaused; }
        set
        {
            isPaused = value;
            SetActiveAI(!value);
        }
    }
    /// <summary>
    /// Set by the first GameFinished call; later calls return at once.
    /// </summary>
    public bool IsGameFinished;

    /// <summary>
    /// Camera pose saved by OpenInventory and restored by RunCloseInventory.
    /// </summary>
    private Vector3 preCameraPos = Vector3.zero;
    private Quaternion preCameraRot = Quaternion.identity;

    /// <summary>
    /// Looked up the first time EnableUserAura runs, then reused.
    /// </summary>
    private ParticleSystem userAuraPS;

    public GameObject UserActor { get { return userActor; } }

    /// <summary>
    /// Publishes Instance before any Start runs and makes sure the scene syncer object is active.
    /// </summary>
    void Awake()
    {
        Instance = this;

        if (!sceneSyncer.activeSelf)
        {
            sceneSyncer.SetActive(true);
        }
    }

    /// <summary>
    /// Makes sure a ServiceManager exists before the ad banner is requested and the stage is
    /// initialized.
    /// </summary>
    void Start()
    {
        CheckServiceManager();
        AdMobService.Instance.ShowBanner();

        Initialized();
    }

    /// <summary>
    /// When the static flag is false, creates a new GameObject and adds a ServiceManager to it.
    /// </summary>
    void CheckServiceManager()
    {
        if (!ServiceManager.isInitialized)
        {
            GameObject obj = new GameObject("ServiceManager");
            obj.AddComponent<ServiceManager>();
        }
    }

    /// <summary>
    /// The null guards add each camera filter only once, disabled, so later Enable calls just
    /// toggle it. currentStage must be set before Actor_Initialized, because CreateUserAvatar
    /// spawns at its startSpot and writes its weaponData. UI_Initialized must come before
    /// StartIntro and OpenInput.
    /// </summary>
    void Initialized()
    {
        if (mangaFlashFilter == null)
        {
            mangaFlashFilter = Camera.main.gameObject.AddComponent<CameraFilterPack_Drawing_Manga_FlashWhite>();
            mangaFlashFilter.Size = 4;
            mangaFlashFilter.enabled = false;
        }

        if (radialBlurFilter == null)
        {
            radialBlurFilter = Camera.main.gameObject.AddComponent<CameraFilterPack_Blur_Radial_Fast>();
            radialBlurFilter.Intensity = 0.1f;
            radialBlurFilter.enabled = false;
        }

        if (rainbowFilter == null)
        {
            rainbowFilter = Camera.main.gameObject.AddComponent<CameraFilterPack_Vision_Rainbow>();
            rainbowFilter.Speed = 3;
            rainbowFilter.Colors = 1;
            rainbowFilter.Vision = 0.8f;
            rainbowFilter.enabled = false;
        }

        GameEffect.Instance.Initialized();
        currentStage = StageManager.Instance.Initialized();

        WeaponManager.Initialize();

        Actor_Initialized();
        StaticObject_Initialized();
        UI_Initialized();

        UI.StartIntro();
        UI.OpenInput();

        gameController.Initialized();

        SetupCameraPosition();

        // Captures the starting health as the full-bar value for UpdateHP.
        maxHealth = health;

        // Roulette stages play the bonus start sound, and the other stages play the normal one.
        if (StageManager.Instance.IsRouletteStage())
        {
            GameSound.Instance.PlaySoundStageStartBonus();
        }
        else
        {
            GameSound.Instance.PlaySoundStageStart();
        }

        // Outlines stay off during the intro; OnFirstTouch turns them on.
        EnableOutline(false);
    }

    /// <summary>
    /// Looks up the Outliner on the main camera on each call and does nothing when it is absent.
    /// </summary>
    public void EnableOutline(bool b)
    {
        if (Camera.main.transform.GetComponent<EPOOutline.Outliner>() != null)
        {
            Camera.main.transform.GetComponent<EPOOutline.Outliner>().enabled = b;
        }
    }

    /// <summary>
    /// Places the camera at the stage attach point and faces it horizontally, along the line from
    /// the world origin through that point. A point at (0, 5, -10) gives the direction (0, 0, -1).
    /// Returns early when no avatar exists.
    /// </summary>
    public void SetupCameraPosition()
    {
        if (userActor == null) return;

        Transform cameraTrans = currentStage.attachCameraTrans;
        Vector3 lookDirection = cameraTrans.position - Vector3.zero;
        lookDirection.y = 0;
        lookDirection.Normalize();

        Camera.main.transform.position = cameraTrans.position;
        Camera.main.transform.rotation = Quaternion.LookRotation(lookDirection);

        EnableUserAura(false);
    }

    /// <summary>
    /// Actors that do not start immediately are deactivated here and later switched on by Update
    /// after their spawnDelay; immediate actors start their task now.
    /// </summary>
    void Actor_Initialized()
    {
        GameObject[] actorObjs = GameObject.FindGameObjectsWithTag("Actor");
        for (int i = 0; i < actorObjs.Length; i++)
        {
            Enemy enemy = actorObjs[i].GetComponent<Enemy>();
            if (enemy != null) enemys.Add(enemy);

            Actor actor = actorObjs[i].GetComponent<Actor>();
            actors.Add(actor);
            if (!actor.ImmediatelyStart)
            {
                actor.gameObject.SetActive(false);
            }
            else
            {
                if (actor.task != null) actor.task.OnStart();
            }
        }

        // NPC actors move toward the front; the relative order of actors of the same kind is not
        // guaranteed.
        actors.Sort((a, b) =>
        {
            if (a.IsNPC() == b.IsNPC()) return 0;
            if (a.IsNPC()) return -1;
            else return 1;
        });

        // Builds the avatar from the skin saved in the inventory, then creates the minigun.
        CreateUserAvatar(LocalFile.Instance.inventorySaveData.selectSkin);
        WeaponManager.Instance.CreateMinigun();
    }

    /// <summary>
    /// Instantiates the avatar only on the first call, so later calls re-skin the same object. Each
    /// skin material is cloned so that the tinting changes the copy and not the shared asset. Any
    /// material whose name contains "Skin" gets the skin colour. The weapon comes from the save
    /// data, except on roulette stages, where it is forced to "SVD". It is then stored on the stage
    /// and created on the avatar.
    /// </summary>
    public void CreateUserAvatar(string skinName)
    {
        if (userActor == null)
        {
            userActor = Instantiate(userCharacterPrefab, currentStage.startSpot);
        }

        SkinData skin = gameData.GetSkin(skinName);

        // The avatar prefab must have a child named "mesh" with a SkinnedMeshRenderer.
        SkinnedMeshRenderer meshRenderer = userActor.transform.Find("mesh").GetComponent<SkinnedMeshRenderer>();
        meshRenderer.sharedMesh = skin.SkinMesh;

        Material[] materials = new Material[skin.Materials.Length];

        for (int i = 0; i < skin.Materials.Length; i++)
        {
            materials[i] = new Material(skin.Materials[i]);
            materials[i].CopyPropertiesFromMaterial(skin.Materials[i]);
            // Keeps the source name so the "Skin" check below can match it.
            materials[i].name = skin.Materials[i].name;

            if (materials[i].name.Contains("Skin"))
            {
                materials[i].color = skin.SkinColor;
            }
        }
        meshRenderer.materials = materials;

        string stringWeapon = LocalFile.Instance.inventorySaveData.selectWeapon;
        if (StageManager.Instance.IsRouletteStage())
        {
            stringWeapon = "SVD";
        }

        currentStage.weaponData = gameData.GetWeapon(stringWeapon);
        WeaponManager.Instance.CreateWeaponObject(UserActor);
    }

    /// <summary>
    /// Objects tagged "StaticObject" without a StaticObject component are skipped.
    /// </summary>
    void StaticObject_Initialized()
    {
        GameObject[] obstacleObjs = GameObject.FindGameObjectsWithTag("StaticObject");
        for (int i = 0; i < obstacleObjs.Length; i++)
        {
            StaticObject so = obstacleObjs[i].GetComponent<StaticObject>();
            if (so != null) staticObjs.Add(so);
        }
    }

    /// <summary>
    /// The GameUI must sit on a child of this object named "GameUI".
    /// </summary>
    void UI_Initialized()
    {
        UI = transform.Find("GameUI").GetComponent<GameUI>();
        UI.Initialized();
    }

    /// <summary>
    /// After the first touch, each delayed actor adds frame time until it reaches spawnDelay. With
    /// a delay of 2, about 2 s after the touch the actor is activated and its task started. The
    /// activeSelf check keeps that from repeating, and the timer stops growing once it reaches the
    /// delay.
    /// </summary>
    void Update()
    {
        if (!isFirstTouch) return;

        UI.UpdateVIPPopup(GetVIP());

        for (int i = 0; i < actors.Count; i++)
        {
            if (!actors[i].ImmediatelyStart)
            {
                if (actors[i].currentSpawnTime < actors[i].spawnDelay)
                {
                    actors[i].currentSpawnTime += Time.deltaTime;
                }

                if (actors[i].currentSpawnTime >= actors[i].spawnDelay)
                {
                    if (!actors[i].gameObject.activeSelf)
                    {
                        actors[i].gameObject.SetActive(true);
                        if (actors[i].task) actors[i].task.OnStart();
                    }
                }
            }
        }
    }

    public void OnShot(RaycastHit hit, List<GameUtil.HitData> hitDatas)
    {
        StartCoroutine(RunOnShot(hit, hitDatas));
    }

    /// <summary>
    /// Waits while the last direct sequence is playing. Then each actor with an entry in hitDatas
    /// gets OnTriggerHit with the first matching entry, and every other actor gets OnTriggerShot
    /// with the raycast hit, so actors that were not struck can still react to the shot. Static
    /// objects are only told when they are hit.
    /// </summary>
    IEnumerator RunOnShot(RaycastHit hit, List<GameUtil.HitData> hitDatas)
    {
        while (DirectManager.Instance.IsLastDirect)
        {
            yield return null;
        }

        for (int i = 0; i < actors.Count; i++)
        {
            bool someObjectHit = false;

            for (int j = 0; j < hitDatas.Count; j++)
            {
                if (hitDatas[j].actor == actors[i])
                {
                    actors[i].OnTriggerHit(hitDatas[j]);
                    someObjectHit = true;
                    break;
                }
            }

            if (!someObjectHit)
            {
                actors[i].OnTriggerShot(hit);
            }
        }

        for (int i = 0; i < staticObjs.Count; i++)
        {
            for (int j = 0; j < hitDatas.Count; j++)
            {
                if (hitDatas[j].obj == staticObjs[i])
                {
                    staticObjs[i].OnTriggerHit(hitDatas[j]);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when every enemy other than the given actor is dead; the actor's own state is
    /// ignored. An empty enemy list gives true.
    /// </summary>
    public bool IsLastTarget(Actor actor)
    {
        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i] == actor)
            {
                continue;
            }

            if (enemys[i].IsLive)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Also returns true when the stage has no enemies.
    /// </summary>
    public bool IsEnemyAllDead()
    {
        for (int i = 0; i < enemys.Count; i++)
        {
            if (enemys[i].IsLive) return false;
        }

        return true;
    }

    /// <summary>
    /// True as soon as any NPC is dead; a stage without NPCs gives false.
    /// </summary>
    public bool IsVIPDead()
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].IsNPC())
            {
                if (actors[i].IsLive == false) return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first NPC, which after the sort in Actor_Initialized is actors[0] when any NPC
    /// exists; otherwise null.
    /// </summary>
    public Transform GetVIP()
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].IsNPC())
            {
                return actors[i].transform;
            }
        }

        return null;
    }

    public enum GameEndRuleType
    {
        CheckAllEnemy,
        EnemyGole,
        HitBoxAllDestroy,
        CastleHitObjectAllDestroy,
        ImmediatelyGameFinished,
    }

    /// <summary>
    /// VIP death is checked before all enemies being dead, so if both happen together the stage
    /// fails. Only CheckAllEnemy can report success, and every other rule that triggers reports
    /// failure. A rule whose condition is not met leaves the game running.
    /// </summary>
    public void CheckGameEndRule(GameEndRuleType gameRuleType)
    {
        switch (gameRuleType)
        {
            case GameEndRuleType.CheckAllEnemy:
                if (IsVIPDead())
                {
                    GameFinished(false, 0);
                    return;
                }

                if (IsEnemyAllDead())
                {
                    GameFinished(true, 0);
                    return;
                }
                break;

            case GameEndRuleType.EnemyGole:
                GameFinished(false, 0);
                return;

            case GameEndRuleType.HitBoxAllDestroy:
                if (currentStage.GetBottomHPBox() == null)
                {
                    GameFinished(false, 0);
                    return;
                }
                break;

            case GameEndRuleType.CastleHitObjectAllDestroy:
                if (currentStage.IsLiveCastleHitObjects() == false)
                {
                    GameFinished(false, 0);
                    return;
                }
                break;

            case GameEndRuleType.ImmediatelyGameFinished:
                GameFinished(false, 0);
                break;
        }
    }

    /// <summary>
    /// Actors are hit when the centre distance is below radius plus the actor's radius: with radius
    /// 3 and actor radius 0.5, a distance of 3.2 counts. When npc is true every actor in range is
    /// damaged, and NPCs also lose their Rigidbody constraints and get an explosion force of 800.
    /// When it is false only non-NPC actors are damaged. Static objects other than self use the
    /// bare radius and get OnTriggerHit(null). The end rule is checked afterwards.
    /// </summary>
    public void ExplosionDamage(StaticObject self, Vector3 pos, float radius, int damage, bool npc = false)
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (npc)
            {
                if (Vector3.Distance(actors[i].GetPosition(), pos) < (radius + actors[i].GetRadius()))
                {
                    actors[i].OnTriggerDamage(damage);
                    if (actors[i].IsNPC())
                    {
                        Rigidbody rigid = actors[i].GetComponentInChildren<Rigidbody>();
                        if (rigid)
                        {
                            rigid.constraints = RigidbodyConstraints.None;
                            rigid.AddExplosionForce(800, pos, radius);
                        }
                    }
                }
            }
            else
            {
                if (!actors[i].IsNPC())
                {
                    if (Vector3.Distance(actors[i].GetPosition(), pos) < (radius + actors[i].GetRadius()))
                    {
                        actors[i].OnTriggerDamage(damage);
                    }
                }
            }
        }

        for (int i = 0; i < staticObjs.Count; i++)
        {
            if (staticObjs[i] != self)
            {
                if (Vector3.Distance(staticObjs[i].transform.position, pos) < radius)
                {
                    staticObjs[i].OnTriggerHit(null);
                }
            }
        }

        UI.hitEffectTextUI.PlayBoomEffect(pos);
        Instance.CheckGameEndRule(GameEndRuleType.CheckAllEnemy);
    }

    /// <summary>
    /// Pauses AI and reports the result with RankStage to the analytics services right away; the
    /// visible finish runs in the coroutine.
    /// </summary>
    public void GameFinished(bool success, float delay)
    {
        if (IsGameFinished) return;

        Paused = true;
        IsGameFinished = true;

        EnableOutline(false);
        StartCoroutine(RunGameFinished(success, delay));
        FacebookService.Instance.StageClear(success, StageManager.Instance.RankStage);
        FirebaseService.Instance.AnalyticsStageClear(success, StageManager.Instance.RankStage);
        ZaldetroService.Instance.AnalyticsStageClear(success, StageManager.Instance.RankStage);
    }

    IEnumerator RunGameFinished(bool success, float delay)
    {
        // 미친듯이 투입하던 사운드
        if (GameSound.Instance != null)
        {
            GameSound.Instance.StopSoundFeverEffect();
        }

        // Waits in turn for the delay, the running camera tween and the last direct sequence to
        // finish, so the result never interrupts them.
        yield return new WaitForSeconds(delay);

        while (EvnoraFunc.cameraTweener != null && EvnoraFunc.cameraTweener.IsPlaying())
        {
            yield return null;
        }

        while (DirectManager.Instance.IsLastDirect)
        {
            yield return null;
        }

        // On success the last dance plays first, followed by a 2 s pause.
        if (success)
        {
            LastDanceManager.Instance.Active(userActor, Camera.main, null);
            while (LastDanceManager.Instance.IsLastDance)
            {
                yield return null;
            }
            yield return new WaitForSeconds(2f);
        }

        UI.OpenResult(success);
        gameController.StopController();
        gameController.targetProgress.SetActive(false);

        // Stops any DOTween still moving the camera under the result screen.
        Camera.main.transform.DOKill();

        for (int i = 0; i < actors.Count; i++)
        {
            actors[i].OnGameEndEvent();
        }
    }

    /// <summary>
    /// Filters are created in Initialized, so these toggles do nothing before that.
    /// </summary>
    public void EnableMangaFlashFilter(bool b)
    {
        if (mangaFlashFilter)
            mangaFlashFilter.enabled = b;
    }
    public void EnableRadialBlurFilter(bool b)
    {
        if (radialBlurFilter)
            radialBlurFilter.enabled = b;
    }
    /// <summary>
    /// While the last direct sequence plays, a request to enable is turned into a disable;
    /// disabling always goes through.
    /// </summary>
    public void EnableRanbowFilter(bool b)
    {
        if (DirectManager.Instance.IsLastDirect && b)
        {
            if (rainbowFilter) rainbowFilter.enabled = false;
            return;
        }

        if (rainbowFilter)
            rainbowFilter.enabled = b;
    }

    /// <summary>
    /// During fever time the rainbow filter follows sniper mode, and the aura does the opposite.
    /// OnAim runs either way.
    /// </summary>
    public void OnSniperModeChanged(bool b)
    {
        if (Instance.IsFeverTime)
        {
            EnableRanbowFilter(b);
            EnableUserAura(!b);
        }

        OnAim(b);
    }

    /// <summary>
    /// Toggles the GameObject of the first ParticleSystem found under the avatar; the avatar must
    /// already exist.
    /// </summary>
    public void EnableUserAura(bool b)
    {
        if (userAuraPS == null) userAuraPS = userActor.GetComponentInChildren<ParticleSystem>();
        if (userAuraPS)
            userAuraPS.gameObject.SetActive(b);
    }

    /// <summary>
    /// Runs only once. Non-minigun weapons play the back animation and move the camera to
    /// secondCameraTrans; the minigun moves it to zoomCameraTrans. The 0.25 s tween then calls
    /// OnFirstTouchComplete, and in the same call the aim turn starts along with the play timer,
    /// outlines, actor start events and analytics.
    /// </summary>
    public void OnFirstTouch()
    {
        if (isFirstTouch) return;

        bool backAnim = WeaponManager.Instance.WeaponData.GetType() != typeof(MinigunData);
        UI.EndIntro(backAnim);
        isFirstTouch = true;

        float delay = 0.25f;
        Transform moveTrans = backAnim ? currentStage.secondCameraTrans : currentStage.zoomCameraTrans;
        MoveCamera(moveTrans, delay, OnFirstTouchComplete);

        AimCameraToBattleField(delay);

        StartCoroutine(RunPlayTime());

        EnableOutline(true);

        for (int i=0;i<actors.Count;i++)
        {
            actors[i].OnGameStartEvent();
        }

        FirebaseService.Instance.AnalyticsStageStart(StageManager.Instance.RankStage);
        ZaldetroService.Instance.AnalyticsStageStart(StageManager.Instance.RankStage);
    }

    /// <summary>
    /// A playTime of 0 or less means no time limit. Otherwise it counts down in frame time and then
    /// forces a failure; if the stage has already ended, GameFinished ignores this.
    /// </summary>
    IEnumerator RunPlayTime()
    {
        if (currentStage.playTime > 0)
        {
            float currentPlayTime = currentStage.playTime;
            while (currentPlayTime > 0f)
            {
                currentPlayTime -= Time.deltaTime;
                yield return null;
            }

            CheckGameEndRule(GameEndRuleType.ImmediatelyGameFinished);
        }
    }

    /// <summary>
    /// With a null target no tween starts, so the completion callback never fires.
    /// </summary>
    void MoveCamera(Transform trans, float delay, TweenCallback oncomplete)
    {
        if (trans != null)
        {
            Camera.main.transform.DOMove(trans.position, delay).SetEase(Ease.OutCubic).OnComplete(oncomplete);
        }
    }

    /// <summary>
    /// Measures the turn from the camera's current forward to the direction from the zoom point to
    /// the battlefield. It wraps the pitch and yaw into -180..180 (350 becomes -10), zeroes the
    /// roll, and tweens the aim by that angle.
    /// </summary>
    void AimCameraToBattleField(float delay)
    {
        if (currentStage.battlefieldTrans != null &&
            currentStage.zoomCameraTrans != null)
        {
            Vector3 targetDir = currentStage.battlefieldTrans.position - currentStage.zoomCameraTrans.position;

            var rotation = Quaternion.FromToRotation(Camera.main.transform.forward, targetDir);
            Vector3 angle = rotation.eulerAngles;
            angle.Set(Mathf.Repeat(angle.x + 180, 360) - 180, Mathf.Repeat(angle.y + 180, 360) - 180, 0);

            gameController.GetGameAiming().DOAim(angle, delay, Ease.OutCubic);
        }
    }

    /// <summary>
    /// Minigun mode starts only after the camera has arrived.
    /// </summary>
    void OnFirstTouchComplete()
    {
        if (WeaponManager.Instance.WeaponData.GetType() == typeof(MinigunData))
        {
            gameController.StartMinigunMode();
        }
    }

    /// <summary>
    /// Changes only the CanvasGroup alpha, so the UI stays in place while hidden.
    /// </summary>
    public void SetUIVisible(bool visible)
    {
        if (canvasBase == null) return;

        canvasBase.GetComponent<CanvasGroup>().alpha = visible ? 1 : 0;
    }

    /// <summary>
    /// Freezes AI and input, and stops camera tweens so the direct sequence controls the camera.
    /// </summary>
    public void OnDirectMode()
    {
        Paused = true;
        gameController.StopController();

        UI.StartDirectMode();

        Camera.main.transform.DOKill();
    }

    /// <summary>
    /// Freezes play and hides input, intro and result UI for the last dance.
    /// </summary>
    public void OnLastDanceMode()
    {
        Paused = true;
        gameController.StopController();

        UI.CloseInput();
        UI.EndIntro(false);
        UI.CloseResult();
    }

    /// <summary>
    /// Actors that are still waiting to spawn are inactive and are skipped.
    /// </summary>
    void SetActiveAI(bool b)
    {
        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].gameObject.activeSelf)
            {
                actors[i].SetActiveAI(b);
            }
        }
    }

    // EVENT
    public void NextStage()
    {
        GameSound.Instance.PlaySoundPlayButton();

        int nextRankStage = StageManager.Instance.RankStage + 1;
        StageManager.Instance.RankStage = nextRankStage;
        LocalFile.Instance.UpdateRankStage(nextRankStage);

        int nextSceneStage = StageManager.Instance.SceneStage + 1;
        if (nextSceneStage > TableManager.Instance.Stages.Count)
        {
            nextSceneStage = 1;
        }
        StageManager.Instance.SceneStage = nextSceneStage;
        LocalFile.Instance.UpdateSceneStage(nextSceneStage);

        string sceneName = TableManager.Instance.GetStageScene(nextSceneStage);
        SceneSyncer.Instance.LoadScene(sceneName);
    }

    /// <summary>
    /// Reloads the current stage scene without changing saved progress.
    /// </summary>
    public void Replay()
    {
        GameSound.Instance.PlaySoundPlayButton();

        SceneManager.LoadScene(TableManager.Instance.GetStageScene(StageManager.Instance.SceneStage));
    }

    // GETTER
    public Actor GetNearNPC(Actor actor)
    {
        float nearDist = 999999;
        Actor nearNPC = null;

        for (int i = 0; i < actors.Count; i++)
        {
            if (actors[i].IsNPC())
            {
                if (actors[i].IsLive && actor != actors[i])
                {
                    float dist = Vector3.Distance(actor.transform.position, actors[i].transform.position);
                    if (dist < nearDist)
                    {
                        nearNPC = actors[i];
                        nearDist = dist;
                    }
                }
            }
        }

        return nearNPC;
    }

    /// <summary>
    /// Negative values deal damage. Nothing clamps health, so the bar ratio can go above 1 or below
    /// 0. Reaching 0 or less ends the stage as a failure.
    /// </summary>
    public void UpdateHP(int add)
    {
        health += add;
        UI.AddHPAmount((float)health / maxHealth);

        if (health <= 0)
        {
            // 실패
            GameFinished(false, 0);
        }
    }

    /// <summary>
    /// Aiming plays the rifle turn at once. Releasing cross-fades to Idle over 0.25 s and turns off
    /// move-to-drag, both only when the avatar has an Animator.
    /// </summary>
    public void OnAim(bool b)
    {
        if (b)
        {
            Animator ani = userActor.GetComponent<Animator>();
            if(ani != null)
            {
                ani.Play("Aim Rifle Turn");
            }
        }
        else
        {
            Animator ani = userActor.GetComponent<Animator>();
            if(ani != null)
            {
                ani.CrossFade("Idle", 0.25f, -1, 0);
                Instance.UI.SetMoveToDrag(false);
            }
        }
    }

    // 캐릭터 모델 보이게 or 안보이게
    public void SetUserActorVisible(bool visible)
    {
        // Toggles every Renderer under the avatar, leaving its objects and scripts active.
        if(userActor!= null)
        {
            Renderer[] rs = userActor.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < rs.Length; i++)
            {
                rs[i].enabled = visible;
            }
        }
    }

    // 마지막 샷 준비
    public void PreRunLastShot()
    {
        WeaponManager.Instance.DestroyMinigun();
    }

    public void BasePlayerReloadAnimation()
    {
        Animator ani = userActor.GetComponent<Animator>();
        if(ani != null)
        {
            ani.Play("Reload");
        }
    }

    /// <summary>
    /// Looks up the weapon by name, rebuilds the weapon object on the avatar and shows it.
    /// </summary>
    public void SetBasePlayerWeapon(string weaponName)
    {
        WeaponManager.Instance.SetWeaponData( gameData.GetWeapon(weaponName) );
        WeaponManager.Instance.CreateWeaponObject(UserActor);
        WeaponManager.Instance.SetShowWeapon(true);
    }

    /// <summary>
    /// Hides the weapon while the dance plays.
    /// </summary>
    public void BasePlayerDanceAnimation(string danceName)
    {
        Animator ani = userActor.GetComponent<Animator>();
        if (ani != null)
        {
            ani.Play(danceName);
        }
        WeaponManager.Instance.SetShowWeapon(false);
    }

    public void BasePlayerIdleAnimation()
    {
        Animator ani = userActor.GetComponent<Animator>();
        if (ani != null)
        {
            // Starts Quick180Turn at normalized time 1 on layer 0, which jumps straight to its end
            // pose.
            ani.Play("Quick180Turn", 0, 1);
        }
        WeaponManager.Instance.SetShowWeapon(true);
    }

    /// <summary>
    /// Stops control and saves the camera pose, then detaches the camera so the tweens run in world
    /// space. The camera tweens over 0.5 s to the inventory point while the avatar turns around
    /// with forward IK off.
    /// </summary>
    public void OpenInventory()
    {
        gameController.StopController();

        preCameraPos = Camera.main.transform.position;
        preCameraRot = Camera.main.transform.rotation;

        Camera.main.transform.SetParent(null);

        Camera.main.transform.DOMove(currentStage.inventoryCameraTrans.position, 0.5f).SetEase(Ease.Linear);
        Camera.main.transform.DORotateQuaternion(currentStage.inventoryCameraTrans.rotation, 0.5f).SetEase(Ease.Linear);
        userActor.GetComponentInChildren<BodyIKControl>().forward = false;

        UseActorQuick180Turn(false);

        UI.OpenInventory();
    }

    public void CloseInventory()
    {
        StartCoroutine(RunCloseInventory());
        WeaponManager.Instance.SetShowWeapon(true);
    }

    /// <summary>
    /// Tweens back to the saved pose, waits the same 0.5 s, then reinitializes the controller and
    /// snaps the pose exactly. CloseInventory shows the weapon without waiting.
    /// </summary>
    IEnumerator RunCloseInventory()
    {
        UI.CloseInventory();
        Camera.main.transform.DOMove(preCameraPos, 0.5f).SetEase(Ease.Linear);
        Camera.main.transform.DORotateQuaternion(preCameraRot, 0.5f).SetEase(Ease.Linear);

        userActor.GetComponentInChildren<BodyIKControl>().forward = true;

        UseActorQuick180Turn(true);

        yield return new WaitForSeconds(0.5f);
        gameController.Initialized();
        Camera.main.transform.position = preCameraPos;
        Camera.main.transform.rotation = preCameraRot;
    }

    /// <summary>
    /// True cross-fades to Idle and false to Quick180Turn, both over 0.05 s.
    /// </summary>
    public void UseActorQuick180Turn(bool forward)
    {
        Animator ani = userActor.GetComponent<Animator>();
        if(ani)
        {
            if(forward)
                ani.CrossFade("Idle", 0.05f, -1, 0);
            else
                ani.CrossFade("Quick180Turn", 0.05f, -1, 0);
        }
    }
}
