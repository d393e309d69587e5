/*
 * Base class for touch-driven view components. It lazily caches sibling controllers and subscribes
 * its virtual gesture handlers to the EasyTouch quick components while enabled, removing them when
 * disabled. Subclasses override the handlers, and the base swipe handlers only report the first
 * touch. The QuickPinch, QuickTwist, QuickSwipe and Quick2FSwipe components must be on the same
 * GameObject.
 */
using UnityEngine;
using System;
using HedgehogTeam.EasyTouch;
using lorveVel;

public class GameControlView : MonoBehaviour
{
    // コントローラー
    private GameController gameController;
    private GameControlTrans gameControlTrans;
    private GameControlRotate gameControlRotate;
    private GameControlFov gameControlFov;

    /// <summary>
    /// The base class never reads this flag; subclass handlers check it before acting.
    /// </summary>
    bool isStopped = false;
    public bool IsStopped {
        get { return isStopped; }
        set { isStopped = value; }
    }

    public GameController GetGameController()
    {
        // Fetched on first use, because OnEnable can run before any Start.
        if (gameController == null) { gameController = GetComponent<GameController>(); }

        return gameController;
    }

    public GameControlTrans GetGameControlTrans()
    {
        if (gameControlTrans == null) { gameControlTrans = GetComponent<GameControlTrans>(); }

        return gameControlTrans;
    }

    public GameControlRotate GetGameControlRotate()
    {
        if (gameControlRotate == null) { gameControlRotate = GetComponent<GameControlRotate>(); }

        return gameControlRotate;
    }
    public GameControlFov GetGameControlFov()
    {
        if (gameControlFov == null) { gameControlFov = GetComponent<GameControlFov>(); }

        return gameControlFov;
    }

    // イベント登録
    public virtual void OnEnable()
    {
        EnableController();
    }

    // イベント削除
    public virtual void OnDisable()
    {
        DisableController();
    }

    // タッチイベント登録
    private void EnableController()
    {
        // The same method groups are added here and removed in DisableController, so
        // RemoveListener matches the listeners that were added.
        GetComponent<QuickPinch>().onPinchAction.AddListener(OnPinchAction);
        GetComponent<QuickTwist>().onTwistAction.AddListener(OnTwistAction);
        GetComponent<QuickSwipe>().onSwipeAction.AddListener(OnSwipeAction);
        GetComponent<Quick2FSwipe>().on2FSwipeAction.AddListener(On2FSwipeAction);
    }

    // タッチイベント削除
    private void DisableController()
    {
        GetComponent<QuickPinch>().onPinchAction.RemoveListener(OnPinchAction);
        GetComponent<QuickTwist>().onTwistAction.RemoveListener(OnTwistAction);
        GetComponent<QuickSwipe>().onSwipeAction.RemoveListener(OnSwipeAction);
        GetComponent<Quick2FSwipe>().on2FSwipeAction.RemoveListener(On2FSwipeAction);
    }

    public virtual void OnPinchAction(Gesture gesture) { }
    public virtual void OnTwistAction(Gesture gesture) { }
    public virtual void OnSwipeAction(Gesture gesture) { GameManager.Instance.OnFirstTouch(); }
    public virtual void On2FSwipeAction(Gesture gesture) { GameManager.Instance.OnFirstTouch(); }

    // 指定のUIだった場合のみ反応させる
    protected bool CheckSwipeAllowedUI(Gesture gesture)
    {
        // A swipe is allowed when it starts over no UI element or over one listed in
        // swipeAllowedUI.
        return gesture.pickedUIElement == null || Array.IndexOf(GetGameController().swipeAllowedUI, gesture.pickedUIElement) >= 0;
    }
}
