/*
 * Steps through the weapon's zoom levels. zoomIndex -1 means unzoomed, and 0 to Length-1 select
 * zoomFovList entries whose x is the target FOV. Entering level 0 also opens the scope, tweens the
 * camera to the stage zoom transform and disables body IK. ZoomOut restores the base FOV and
 * reverses these. GameControlShot reads ZoomIndex to scale recoil.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using lorveVel;

public class GameControlZoom : GameControlView
{
    private int zoomIndex = -1;      // ズームしてなかったら-1
    public int ZoomIndex { get { return zoomIndex; } }

    private Coroutine moveZoomCoroutine;

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
    }

    private void Update()
    {
        // 停止
        if (IsStopped) { return; }


        // 画面端のエイムを動かす処理
		GetGameController().UpdateEdgeAiming();
    }

    public override void OnSwipeAction(Gesture gesture)
    {
        // 停止
        if(IsStopped) { return; }

        // 指定のUIだった場合のみ反応させる
        if (!CheckSwipeAllowedUI(gesture)) { return; }

        // エイムの処理
        GetGameController().GetGameAiming().OnAimingAction(gesture.deltaPosition);

        // Disables move-to-drag after every accepted aiming swipe.
        GameManager.Instance.UI.SetMoveToDrag(false);
    }

    public int GetNextZoomIndex()
    {
        // With three zoom levels the sequence is -1, 0, 1, 2 and then back to -1.
        int ret = zoomIndex + 1;
        if(ret == WeaponManager.Instance.WeaponData.zoomFovList.Length) {
            ret = -1;
        }
        return ret;
    }

    public int ZoomIn()
    {
        zoomIndex++;
        // Stepping past the last level zooms out with animation.
        if(zoomIndex == WeaponManager.Instance.WeaponData.zoomFovList.Length) {
            ZoomOut(false);
        }
        else {
            // Only the first step aims in. Later steps change only the FOV and play the plain zoom
            // sound.
            bool isAimin = zoomIndex == 0;

            if (GetGameControlFov()) {
                GetGameControlFov().ChangeFov(WeaponManager.Instance.WeaponData.zoomFovList[zoomIndex].x, WeaponManager.Instance.WeaponData.zoomingDuration);
            }

            if (zoomIndex == 0) {
                StartMoveZoom(true, WeaponManager.Instance.WeaponData.zoomingDuration);
            }

            PlayScopeOpen(isAimin);
            PlaySoundZoomin(isAimin);
            SetZoomEqualizer(true);
        }

        return zoomIndex;
    }

    public void ZoomOut(bool immediate)
    {
        zoomIndex = -1;

        if (GetGameControlFov())
        {
            // An immediate zoom-out sets the FOV directly and skips the camera move. The FOV
            // change and the move both require GameControlFov.
            if(immediate) {
                Camera.main.fieldOfView = GetGameController().FovBase;
            }
            else {
                GetGameControlFov().ChangeFov(GetGameController().FovBase, WeaponManager.Instance.WeaponData.zoomingDuration);
                StartMoveZoom(false, WeaponManager.Instance.WeaponData.zoomingDuration);
            }
        }

        PlayScopeClose(immediate);
        PlaySoundZoomout(immediate);
        SetZoomEqualizer(false);
    }

    // スコープが開くエフェクトを表示
    void PlayScopeOpen(bool isAimin)
    {
        if(isAimin && GetGameController().scopeActionManager) {
            int scopeIndex = WeaponManager.Instance.WeaponData.scopeIndex;
            GetGameController().scopeActionManager.Open(scopeIndex);
        }
    }

    // スコープを閉じるエフェクトを表示
    void PlayScopeClose(bool immediate)
    {
        if (GetGameController().scopeActionManager) {
            GetGameController().scopeActionManager.Close(immediate);
        }
    }

    // ズームインした時に音声を再生する
    void PlaySoundZoomin(bool isAimin)
    {
        if (WeaponManager.Instance.WeaponSound) {
            if(isAimin) {
                WeaponManager.Instance.WeaponSound.PlaySoundAiminZoomin();
            }
            else {
                WeaponManager.Instance.WeaponSound.PlaySoundZoomin();
            }
        }
    }

    // ズームアウトした時に音声を再生する
    void PlaySoundZoomout(bool immediate)
    {
        // An immediate zoom-out plays no sound.
        if(!immediate && WeaponManager.Instance.WeaponSound) { 
            WeaponManager.Instance.WeaponSound.PlaySoundZoomout();
        }
    }

    // スナイパーの場合、ズームに合わせてBGMのイコライザーを切り替える
    void SetZoomEqualizer(bool zoom)
    {
        if(WeaponManager.Instance.WeaponData.GetType() == typeof(SniperData)) {
            EvnoraFunc.SetBGMEQValue(zoom);
        }
    }

    void StartMoveZoom(bool zoom, float time)
    {
        // Stops the previous camera-move coroutine so that zooming in and out in quick succession
        // do not overlap.
        if(moveZoomCoroutine != null) { StopCoroutine(moveZoomCoroutine); }
        moveZoomCoroutine = StartCoroutine(RunControlZoom(zoom, time));
    }

    // カメラの位置をズーム時に移動させる処理
    IEnumerator RunControlZoom(bool zoom, float time)
    {
        Transform targetTarans = zoom ? GameManager.Instance.currentStage.zoomCameraTrans : GameManager.Instance.currentStage.secondCameraTrans;
        // When the stage has no target transform, the camera does not move and the IK setting is
        // left unchanged.
        if (targetTarans == null) { yield break; }

        // 実行しているTweenのキャンセル
        Camera.main.transform.DOKill();

        // カメラの位置をズーム時の位置に移動
        Camera.main.transform.DOMove(targetTarans.position, time).SetEase(Ease.OutCubic);

        // 体の動きの許可
        BodyIKControl body = GameManager.Instance.UserActor.GetComponent<BodyIKControl>();
        // Body IK stays off while zoomed in and is restored on zoom-out.
        if(body) { body.ikActive = !zoom; }
    }
}
