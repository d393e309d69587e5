/*
 * Default touch view: each frame, unless stopped, it ends the pinch-zoom check and applies edge
 * aiming. Pinches change FOV, and swipes pass the UI filter, report the first touch and aim.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class GameControlViewImpl : GameControlView
{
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
        if(IsStopped) { return; }

        // ピンチ中ではなくなった
        if (GetGameControlFov()) { GetGameControlFov().CheckPinchIncreaseEnd(); }

        // 画面端のエイムを動かす処理
        GetGameController().UpdateEdgeAiming();
    }

    public override void OnPinchAction(Gesture gesture)
    {
        // 停止
        if(IsStopped) { return; }

        // ズーム
        if (GetGameControlFov())
        {
            // A pinch delta of 10 changes FOV by 0.2.
            GetGameControlFov().PinchIncreaseFov(0.02f * gesture.deltaPinch);
        }
    }

    public override void OnSwipeAction(Gesture gesture)
    {
        // 停止
        if(IsStopped) { return; }

        // 指定のUIだった場合のみ反応させる
        if (!CheckSwipeAllowedUI(gesture)) { return; }

        base.OnSwipeAction(gesture);

        // エイムの処理
        GetGameController().GetGameAiming().OnAimingAction(gesture.deltaPosition);
    }

    /// <summary>
    /// Left empty, so a two-finger swipe does not even reach the base first-touch call.
    /// </summary>
    public override void On2FSwipeAction(Gesture gesture)
    {
    }
}
