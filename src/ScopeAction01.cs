/*
 * Shows or hides a scope image behind a black fade: each transition fades an overlay to opaque
 * over 0.5 s, switches the scope while it is covered, then fades back to clear, keeping IsRunning
 * true for that whole second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScopeAction01 : ScopeActionBase
{
    public Image fade;
    public Image scope;

    /// <summary>
    /// Resets the overlay to fully transparent and hides it and the scope, so each open starts its
    /// fade from alpha 0.
    /// </summary>
    private void Init()
    {
        fade.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
        fade.gameObject.SetActive(false);
        scope.gameObject.SetActive(false);
    }

    public override void Open()
    {
        base.Open();
        Init();
        // A close still running would hide the scope and deactivate it after this open.
        StopCoroutine();
        scopeCoroutine = StartCoroutine(RunOpen());
    }

    private IEnumerator RunOpen()
    {
        IsRunning = true;

        fade.gameObject.SetActive(true);

        fade.DOFade(1.0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        scope.gameObject.SetActive(true);

        fade.DOFade(0.0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        IsRunning = false;
    }

    public override void Close()
    {
        scopeCoroutine = StartCoroutine(RunClose());
    }

    private IEnumerator RunClose()
    {
        IsRunning = true;

        fade.DOFade(1.0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        scope.gameObject.SetActive(false);

        fade.DOFade(0.0f, 0.5f);

        yield return new WaitForSeconds(0.5f);

        // The overlay, and through base.Close this object, are switched off only after both fades
        // have finished.
        fade.gameObject.SetActive(false);

        IsRunning = false;

        base.Close();
    }
}
