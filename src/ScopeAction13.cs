/*
 * Zooms a scope image in from a small point at the lower right, with no fade. Opening grows it
 * from 10 to 2048 units square while it moves to the centre. Closing sends it toward (-200, -200),
 * then hides it and its backing and deactivates this object. Every tween and wait here ignores
 * Time.timeScale, so the transition plays at full speed even when game time is slowed or stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScopeAction13 : ScopeActionBase
{
    public Image scope;
    public Image alphaBack;
    public Image scopeFinal;

    private void Init()
    {
        scope.rectTransform.anchoredPosition = new Vector2(600.0f, -600.0f);
        // The open tween grows the size from this 10 x 10 value, so resetting it here makes each
        // open zoom up from the same small starting point.
        scope.rectTransform.sizeDelta = new Vector2(10.0f, 10.0f);
        scope.gameObject.SetActive(false);
        alphaBack.gameObject.SetActive(false);
        scopeFinal.gameObject.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        Init();
        // A close still running would move, hide and deactivate the scope after this open.
        StopCoroutine();
        scope.rectTransform.DOKill();
        scopeCoroutine = StartCoroutine(RunOpen());
    }

    private IEnumerator RunOpen()
    {
        IsRunning = true;
        alphaBack.gameObject.SetActive(true);
        scope.gameObject.SetActive(true);
        // SetUpdate(Late, true) runs the tween in LateUpdate on unscaled time, and
        // WaitForSecondsRealtime below keeps the coroutine on the same clock.
        scope.rectTransform.DOSizeDelta(new Vector2(2048.0f, 2048.0f), 0.5f).SetUpdate(UpdateType.Late, true);
        scope.rectTransform.DOAnchorPosX(0.0f, 0.5f).SetUpdate(UpdateType.Late, true);
        scope.rectTransform.DOAnchorPosY(0.0f, 0.6f).SetEase(Ease.OutBack).SetUpdate(UpdateType.Late, true);

        yield return new WaitForSecondsRealtime(0.5f);

        IsRunning = false;
    }

    public override void Close()
    {
        scopeCoroutine = StartCoroutine(RunClose());
    }

    private IEnumerator RunClose()
    {
        IsRunning = true;
        scope.rectTransform.DOAnchorPosX(-200.0f, 1.0f).SetUpdate(UpdateType.Late, true);
        scope.rectTransform.DOAnchorPosY(-200.0f, 1.0f).SetUpdate(UpdateType.Late, true);
        
        yield return new WaitForSecondsRealtime(0.5f);

        alphaBack.gameObject.SetActive(false);
        scope.gameObject.SetActive(false);
        
        yield return new WaitForSecondsRealtime(0.5f);

        IsRunning = false;

        base.Close();
    }
}
