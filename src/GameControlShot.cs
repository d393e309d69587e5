/*
 * Fires the current weapon when the shot button is pressed or released. Each shot passes
 * bolt-action gating, the bolt cycle and a per-weapon cooldown, then plays recoil, sound, muzzle
 * effect and scope motion, and starts a coroutine that hit-tests along a ray from the screen
 * centre. Rocket launchers spawn a projectile at the first hit. Other weapons collect targets into
 * hitList, apply damage with head-shot doubling and a head-shot streak, and start the final-kill
 * sequence once all enemies are dead. hitList and ray are fields refilled on every shot, so
 * CheckShotInGame's steps must run in order: clear, collect, damage, final-kill check, report,
 * effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using uTools;
using GameUtil;
using HedgehogTeam.EasyTouch;
using lorveVel;

public class GameControlShot : MonoBehaviour
{
    // Property
    public enum ShotType
    {
        SHOT_BUTTON_PRESSED,    // ボタンダウン中
        SHOT_BUTTON_UP          // ボタンを離した時
    }
    /// <summary>
    /// With this default, bolt-action weapons fire on release rather than on press.
    /// </summary>
    private ShotType dShotType = ShotType.SHOT_BUTTON_UP;     // 弾発射タイプ
    public ShotType DShotType { get { return dShotType; } set { dShotType = value; } }
    private Ray ray;

    // ヒット情報格納用
    private List<HitData> hitList = new List<HitData>();

    // ボルトアクション
    private RollingBoltAction rollingBoltAction;

    // リコイル
    private GameRecoil gameRecoil;

    // 射撃ディレイ
    private float currentShotDelay;

    // ヘッドショット数
    private int headShotCount;

    void Start()
    {
        // オプションスクリプト取得
        rollingBoltAction = GetComponent<GameController>().GetRollingBoltAction();

        // リコイルスクリプト取得
        gameRecoil = GetComponent<GameController>().GetGameRecoil();
    }

    void Update()
    {
        // 射撃ディレイ更新
        if (currentShotDelay > 0) {
            // Counts the cooldown down by frame time and clamps it at zero, so the `> 0` test in
            // CheckShotDelay ends exactly when it runs out.
            currentShotDelay -= Time.deltaTime;
            currentShotDelay = Mathf.Max(currentShotDelay, 0);
        }
    }

    public void OnShotButtonPressed()
    {
        // 初回タッチ
        GameManager.Instance.OnFirstTouch();

        // ボルトアクションゲームの場合は処理しない
        if(WeaponManager.Instance.WeaponData.isBoltAction) { 
			// A bolt-action weapon in release mode ignores the press and fires from OnShotButtonUp
			// instead. Weapons without bolt action reach OnShotButtonClick on both press and
			// release, and CheckShotDelay decides whether the second call fires.
			if(DShotType == ShotType.SHOT_BUTTON_UP) {
				return;
			}
		}
		
        OnShotButtonClick();
	}
	
	public void OnShotButtonUp()
	{
		if(WeaponManager.Instance.WeaponData.isBoltAction) { 
			if(DShotType != ShotType.SHOT_BUTTON_UP) {
				return;
			}
		}
		
		OnShotButtonClick();
	}

    // 射撃ディレイチェック
    private bool CheckShotDelay()
    {
        // While the cooldown runs, this returns true and the shot is dropped. A passing call arms
        // the next cooldown itself. For example, with ShotDelay 0.5, a second click 0.3 s later is
        // ignored.
        if (currentShotDelay > 0) { return true; }

        currentShotDelay = WeaponManager.Instance.WeaponData.ShotDelay;

        return false;
    }

    // ボルトアクション処理
    private void ProcessBoltAction()
    {
        if (!WeaponManager.Instance.WeaponData.isBoltAction) { return; }
        // With no bullets left, the bolt is not cycled.
        if (GameManager.Instance.bulletCount == 0) { return; }

        if(rollingBoltAction != null) { rollingBoltAction.OnShot(this); }
    }

    // ショットボタンが押された時
    public void OnShotButtonClick(Action callback = null)
    {
        // While the bolt is still cycling, the shot is rejected before CheckShotDelay, so the
        // cooldown is not re-armed.
        if (rollingBoltAction != null && !rollingBoltAction.isComplete) { return; }
        if (CheckShotDelay()) { return; }

        // リコイル
        if (gameRecoil != null) {
            // A zoomIndex of -1 means not zoomed, and recoil gets a factor of 1. Otherwise it gets
            // the y component of the current zoomFovList entry, whose x is the zoom FOV.
            int zoomIndex = GetComponent<GameControlZoom>().ZoomIndex;
            float fov = 1;
            if(zoomIndex > -1) {
                fov = WeaponManager.Instance.WeaponData.zoomFovList[zoomIndex].y;
            }
            gameRecoil.OnShot(this, fov);
        }

        // サウンド再生
        if(WeaponManager.Instance.WeaponSound) { WeaponManager.Instance.WeaponSound.PlaySoundFire(); }

        // エフェクト再生
        if(GameEffect.Instance) {
            GameEffect.Instance.PlayMuzzleEffect();
        }

        // ショットモーション再生
        if (GetComponent<GameController>().scopeActionManager) { GetComponent<GameController>().scopeActionManager.Shot(); }

        // Hit detection happens inside this coroutine one frame later, so ProcessBoltAction, the
        // callback and RouletteStage run before any damage is applied.
        StartCoroutine(RunShot());

        // ボルトアクション処理
        ProcessBoltAction();

        // Delegate
        if (callback != null) { callback(); }

        if (RouletteStage.Instance) { RouletteStage.Instance.OnShotComplete(); }
    }

    // 射撃処理
    IEnumerator RunShot()
    {
        // The ray is stored now, before the first yield, and the hit test one frame later uses
        // this stored ray.
        Vector3 screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        ray = Camera.main.ScreenPointToRay(screenCenter);

        yield return null;

        // This compares the exact type, so only RocketLauncherData itself takes the projectile
        // path.
        if (WeaponManager.Instance.WeaponData.GetType() == typeof(RocketLauncherData)) {
            CheckCollisionShotInGame();
        } else {
            CheckShotInGame();
        }

        yield return null;
    }

    private void SortHitDistance(RaycastHit[] hits) {
        // Orders hits nearest first, because RaycastAll and SphereCastAll return hits in no
        // defined order. HitUpdate and hits[0] depend on this order.
        Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
    }

    // 弾道弾の当たり判定
    private void CheckCollisionShotInGame()
    {
        // レイの始点から見て弾道弾が飛ぶ点まで
        Vector3 hitPosition = ray.GetPoint(TargetProgress.TargtDistance);
        RaycastHit hit;
        
        // The projectile targets the first hit point. If nothing is hit, it targets the point
        // TargtDistance along the ray.
        if (Physics.Raycast(ray, out hit)) {
            hitPosition = hit.point;
        }

        LauncherProjectile.CreateLauncherProjectile(hitPosition);
    }

    // ゲーム中の当たり判定
    private void CheckShotInGame()
    {
		// ヒットリストクリア
		hitList.Clear();

        RaycastHit[] hits;

        // A positive bulletRedius turns the shot into a sphere cast of that radius, so near misses
        // can also hit.
        if (WeaponManager.Instance.WeaponData.bulletRedius > 0) {
            hits = Physics.SphereCastAll(ray, WeaponManager.Instance.WeaponData.bulletRedius);
        } else {
            hits = Physics.RaycastAll(ray);
        }

        // バイブ
        if(Singleton<LocalFile>.Instance.GameOptionData.isHaptic) { Handheld.Vibrate(); }

        // 近い順にソート
        SortHitDistance(hits);

        // 当たり場所による判定処理
        int meshColliderIndex = HitUpdate(hits);

        //　リストをもとにダメージ計算
        CalculateDamageUpdate();

        // 最終キル判定
        CheckLastDirect();

		// ゲームマネージャーに通す
		// 判定戻り値
		if(GameManager.Instance != null && hits.Length > 0) { GameManager.Instance.OnShot(hits[0], hitList); }

		// ダメージが入らなかった場合の当たり判定エフェクト
		if(hitList.Count == 0 && meshColliderIndex != -1)
		{
			// The impact effect plays only when nothing took damage and a mesh collider was
			// reached. The index comes from HitUpdate.
			GameEffect.Instance.PlayHitImpactEffect(hits[meshColliderIndex]);
		}

        // Sniper and rifle shots also spawn a visual bullet toward the nearest hit, or toward
        // TargtDistance when nothing was hit.
        if (WeaponManager.Instance.WeaponData.GetType() == typeof(SniperData) || WeaponManager.Instance.WeaponData.GetType() == typeof(RifleData)) {
            Vector3 hitPosition = ray.GetPoint(TargetProgress.TargtDistance);
            if(hits.Length > 0) {
                hitPosition = hits[0].point;
            }
            BulletProjectile.CreateBulletProjectile(hitPosition);
        }
    }

    public void OnBulletHit(HitData hitData)
    {
        // Passed as the hit callback to DirectManager.Active in CheckLastDirect.
        if (hitData.obj != null) { hitData.obj.OnTriggerHit(hitData); }
    }

    // ヒットリストに追加する
    private bool AddHitList(RaycastHit hit)
    {
        HitData data = new HitData();
        // A gas tank takes precedence. A collider under a GasTankScript is recorded only as a gas
        // tank, with actor and obj left unset.
        data.gasTankScript = hit.collider.gameObject.GetComponentInParent<GasTankScript>();
        if(data.gasTankScript) {
            data.collider = hit.collider;
            data.point = hit.point;
            data.normal = hit.normal;
            data.damage = WeaponManager.Instance.WeaponData.damage;
            data.distance = hit.distance;
            hitList.Add(data);

            return true;
        }
        data.actor = hit.collider.gameObject.GetComponentInParent<Actor>();
        data.obj = hit.collider.gameObject.GetComponentInParent<StaticObject>();

        // Only live, non-NPC actors or static objects are recorded. Dead actors and NPCs return
        // false and take no damage.
        if ((data.actor && data.actor.IsLive && !data.actor.IsNPC()) || data.obj) {
            data.collider = hit.collider;
            data.point = hit.point;
            data.normal = hit.normal;
            data.damage = WeaponManager.Instance.WeaponData.damage;
            data.distance = hit.distance;

            hitList.Add(data);

            return true;
        }

        return false;
    }

    // ヒットリストの決定
    private int HitUpdate(RaycastHit[] hits)
    {
        int ret = -1;
        int meshColliderIndex = -1;
        // Walks the hits nearest first, adding each object at most once. For sorted hits [enemy A
        // head, enemy A body, wall mesh, enemy B], the head is added, the body is skipped as a
        // duplicate, the wall stops the walk and 2 is returned, so B is never hit.
        for (int i = 0; i < hits.Length; i++) {
            RaycastHit hit = hits[i];

            // オブジェクト重複チェック
            if(!DuplicateCheck(hit)) {
                // 分解判定
                if (AddHitList(hit) && ret != 0)
                {
                    ret = 1;
                }
                else
                {
                    ret = 0;
                }

				// メッシュコライダー判定を圧し進める
				if (hit.collider.GetType() == typeof(MeshCollider) && meshColliderIndex == -1) {
					meshColliderIndex = i;
					break;
				}

                // ガスタンクが弾にあたったら処理を抜ける
                if (hit.collider.GetComponent<GasTankScript>() != null) {
                    break;
                }
            }
        }

        return meshColliderIndex;
    }

    // ダメージ計算の更新処理
    private void CalculateDamageUpdate()
    {
        // Tracks whether this shot hit any head. A shot without one resets the head-shot streak.
        bool anyHeadHit = false;
        for (int i = 0; i < hitList.Count; i++) {
            if(hitList[i].actor != null) {
                bool isHead = false;
                HitPart hitPart = hitList[i].collider.GetComponent<HitPart>();
                if (hitPart != null && hitPart.part == HitPart.Parts.Head) {
                    isHead = true;

                    if(anyHeadHit == false) { anyHeadHit = true; }
                }

                // The streak counts every head hit, so one penetrating shot through two heads adds
                // 2.
                if (isHead) { headShotCount++; GameManager.Instance.UI.UpdateFeverText(headShotCount); }

                // During fever time every actor hit deals 99999. Otherwise, with damage 50, a head
                // takes 100 and the body takes 50.
                hitList[i].actor.CalculateDamage(isHead, GameManager.Instance.IsFeverTime ? 99999 : isHead ? hitList[i].damage * 2 : hitList[i].damage);

                // The head-shot UI fires only when this head hit left the actor dead.
                if(!(hitList[i].actor.IsLive) && isHead) { GameManager.Instance.UI.OnHeadShot(hitList[i].actor); }

                GameEffect.Instance.PlayCFXR_BulletHitEffect(hitList[i].point);
            }
            else if(hitList[i].obj != null) {
                hitList[i].obj.CalculateDamage(hitList[i].damage);
                GameEffect.Instance.PlayCFXR_BulletHitEffect(hitList[i].point);
            }
            else if (hitList[i].gasTankScript != null) {
                // Gas tanks are only flagged here and take no damage.
                hitList[i].gasTankScript.isHit = true;
            }
        }

        if (!anyHeadHit) {
            headShotCount = 0;
        }
    }

    // ゲーム終了に関わる処理
    private void CheckLastDirect()
    {
        // 敵が最後の一体だった場合
        if(GameManager.Instance.IsEnemyAllDead()) {
            // Chooses the farthest actor hit as the focus of the final-kill sequence and passes
            // every actor hit along with it.
            HitData furthestHit = null;

            List<Actor> actors = new List<Actor>();

            // HitListから探す
            for(int i = 0; i < hitList.Count; i++) 
            {
                if(hitList[i].actor != null) 
                {
                    actors.Add(hitList[i].actor);

                    if(furthestHit == null) {
                        furthestHit = hitList[i];
                    }
                    else {
                        if(furthestHit.distance < hitList[i].distance) {
                            furthestHit = hitList[i];
                        }
                    }
                }
            }

            if(furthestHit != null) {
                DirectManager.Instance.Active(actors, Camera.main, furthestHit, OnBulletHit);
            }

            // This runs whenever all enemies are dead, even when this shot hit no actor.
            GameManager.Instance.PreRunLastShot();
        }
    }

    // 重複のチェック
    private bool DuplicateCheck(RaycastHit hit)
    {
        // Resolves the owning components so that several colliders on one actor, object or tank
        // count as a single hit.
        GasTankScript gasTankScript = hit.collider.gameObject.GetComponentInParent<GasTankScript>();
        Actor actor = hit.collider.gameObject.GetComponentInParent<Actor>();
        StaticObject obj = hit.collider.gameObject.GetComponentInParent<StaticObject>();

        for (int i = 0; i < hitList.Count; i++)
        {
            if(gasTankScript != null && hitList[i].gasTankScript == gasTankScript) {
                return true;
            }

            if (actor != null && hitList[i].actor == actor) {
                return true;
            }

            if (obj != null && hitList[i].obj == obj) {
                return true;
            }
        }

        return false;
    }
}
