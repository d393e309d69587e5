/*
 * Drives a sniper-scope overlay made of four UI Images: the scope frame, an effect layer, an
 * unmask layer and a dimming backdrop. SetScopeScale scales the images once and records their
 * sizes as rest sizes. Open resets everything to a tiny, transparent, offset state and tweens it
 * to those rest sizes. Close grows the scope by 1.3x while fading it out, then hides it, and Shot
 * adds a recoil pulse plus an optional roll. All tweens use late update and ignore Time.timeScale,
 * and the waits use real time, so the timing holds while the game is paused or slowed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;



public class ScopeActionOutBack : ScopeActionBase {
    public Image scope;                   //スコープ画像
    public Image scopeEffect;
    public Image scopeUnmask;
    public Image alphaBack;

    /// <summary>
    /// Rest sizes captured by Initialize; open, close and recoil tween toward these or multiples of
    /// them.
    /// </summary>
    Vector2     scopeSize;
    Vector2     scopeEffectSize;
    Vector2     scopeUnmaskSize;

    float opentime  = 0.4f;            //開く時間
    float closetime = 0.15f;            //閉じる時間

   
    bool IsInitialize  = false;

    //初期化
    public override void Initialize() {
        // Reads whatever sizeDelta the images have now, so calling this after SetScopeScale stores
        // the scaled sizes.
        scopeSize           = scope.rectTransform.sizeDelta;
        scopeEffectSize     = scopeEffect.rectTransform.sizeDelta;
        scopeUnmaskSize     = scopeUnmask.rectTransform.sizeDelta;

    }

    //初期化処理
    void Restore() {

        //スコープを準備しておく
        scope.rectTransform.sizeDelta   = scopeSize;
        scopeEffect.rectTransform.sizeDelta = scopeEffectSize;
        scopeUnmask.rectTransform.sizeDelta = scopeUnmaskSize;

        // Leaves all three images at 1x1, hidden and fully transparent, sitting 400 right and 600
        // down, so RunOpen animates in from that lower-right point.
        scope.rectTransform.anchoredPosition = new Vector2( 400f, -600 );
        scope.rectTransform.sizeDelta           = Vector2.one;
        scopeEffect.rectTransform.sizeDelta     = Vector2.one;
        scopeUnmask.rectTransform.sizeDelta     = Vector2.one;

        scope.gameObject.SetActive( false );
        scope.color         = new Color( 1, 1, 1, 0 );
        scopeEffect.color   = new Color( 1, 1, 1, 0 );
        alphaBack.color     = new Color( 0, 0, 0, 0 );
        alphaBack.gameObject.SetActive( false );
    }

    //開く動作
    public override void Open() {
        base.Open();

        Restore();                          //レストア

        // A coroutine started by an earlier Open or Close is stopped first, so only the latest one
        // runs and sets IsRunning.
        StopCoroutine();                    //起動中のコルーチン停止
        scopeCoroutine = StartCoroutine( RunOpen() );      //スコープを開く動作
    }

    //スコープを開く動作
    IEnumerator RunOpen() {

        // StopTween cancels any leftover close or recoil tweens so they do not fight the new size
        // and fade targets.
        IsRunning = true;
        StopTween();

        alphaBack.gameObject.SetActive( true );
        scope.gameObject.SetActive( true );


        scopeUnmask.rectTransform
            .DOSizeDelta( scopeUnmaskSize, opentime )
            .SetUpdate( UpdateType.Late, true );

        scopeEffect.rectTransform
            .DOSizeDelta( scopeEffectSize, opentime )
            .SetUpdate( UpdateType.Late, true );

        scope.rectTransform
            .DOSizeDelta( scopeSize, opentime )
            .SetUpdate( UpdateType.Late, true );

        scope.rectTransform
            .DOAnchorPosX( 0, opentime )
            .SetUpdate( UpdateType.Late, true );


        // Y runs 10% longer than the rest (0.44s against 0.4s) with OutBack, so the scope
        // overshoots above centre and settles. The wait below is only opentime, so IsRunning
        // clears about 0.04s before this finishes.
        scope.rectTransform
            .DOAnchorPosY( 0, opentime * 1.1f )
            .SetEase( Ease.OutBack )
            .SetUpdate( UpdateType.Late, true );

        alphaBack.DOFade( 0.3f, opentime )
            .SetUpdate( UpdateType.Late, true );

        scopeEffect.DOFade( 1, opentime )
            .SetUpdate( UpdateType.Late, true );
        scopeUnmask.DOFade( 1, opentime )
            .SetUpdate( UpdateType.Late, true );

        scope.DOFade( 1, opentime )
            .SetUpdate( UpdateType.Late, true );

        // Realtime wait matches the tweens' timeScale-independent updates.
        yield return new WaitForSecondsRealtime( opentime );

        IsRunning = false;
    }

    //閉じる動作
    public override void Close() {
        StopCoroutine();
        scopeCoroutine = StartCoroutine( RunClose() );        //スコープを閉じる動作
    }

    IEnumerator RunClose() {
        IsRunning = true;
        StopTween();

        //スコープを閉じる前に一定時間デカくする
        scopeUnmask.rectTransform
            .DOSizeDelta( scopeUnmaskSize * 1.3f, closetime )
            .SetUpdate( UpdateType.Late, true );

        // Each size grows to 1.3x the rest size over 0.15s, e.g. a 200x200 rest size reaches
        // 260x260 as it fades.
        scopeEffect.rectTransform
            .DOSizeDelta( scopeEffectSize * 1.3f, closetime )
            .SetUpdate( UpdateType.Late, true );

        scope.rectTransform
            .DOSizeDelta( scopeSize * 1.3f, closetime )
            .SetUpdate( UpdateType.Late, true );

        alphaBack.DOFade( 0, closetime )
            .SetUpdate( UpdateType.Late, true );

        // The frame fades in half the close time (0.075s), before the backdrop and effect finish
        // fading.
        scope.DOFade( 0, closetime * 0.5f )
            .SetUpdate( UpdateType.Late, true );

        scopeEffect.DOFade( 0, closetime )
            .SetUpdate( UpdateType.Late, true );



        yield return new WaitForSecondsRealtime( closetime );

        alphaBack.gameObject.SetActive( false );
        scope.gameObject.SetActive( false );
        // Waits one extra frame after hiding before IsRunning clears and base.Close runs.
        yield return null;

        IsRunning = false;
        base.Close();
    }


    //スコープを開く関連のTweenを停止
    void StopTween() {
        // DOKill on the RectTransforms stops the size, position and rotation tweens. DOKill on the
        // Images below stops the fades.
        scopeUnmask.rectTransform.DOKill();
        scopeEffect.rectTransform.DOKill();
        scope.rectTransform.DOKill();

        scopeUnmask.DOKill();
        scopeEffect.DOKill();
        scope.DOKill();

        alphaBack.DOKill();
    }

    //リコイル時にスコープを揺らす
    public override void Shot() {
        //反動
        StartCoroutine( RunRecoil() );

        //レートオブファイアが100以下なら回転もつける
        if( WeaponManager.Instance.WeaponData.rateOfFire < 100 )
            StartCoroutine( RunRolling() );
    }

    //反動を表現する
    IEnumerator RunRecoil() {

        // scopeRecoil packs three values: x is the size multiplier, y the expand time and z the
        // return time. For example (1.1, 0.05, 0.2) grows a 200x200 image to 220x220 in 0.05s,
        // then eases back in 0.2s with OutBack overshoot.
        float scale  = WeaponManager.Instance.WeaponData.scopeRecoil.x;
        float expandTime = WeaponManager.Instance.WeaponData.scopeRecoil.y;
        float returnTime = WeaponManager.Instance.WeaponData.scopeRecoil.z;

        scopeUnmask.rectTransform
            .DOSizeDelta( scopeUnmaskSize * scale, expandTime )
            .SetUpdate( UpdateType.Late, true );

        scopeEffect.rectTransform
            .DOSizeDelta( scopeEffectSize * scale, expandTime )
            .SetUpdate( UpdateType.Late, true );

        scope.rectTransform
            .DOSizeDelta( scopeSize * scale, expandTime )
            .SetUpdate( UpdateType.Late, true );

        yield return new WaitForSecondsRealtime( expandTime );

        //元サイズに戻す
        scopeUnmask.rectTransform
            .DOSizeDelta( scopeUnmaskSize, returnTime )
            .SetEase( Ease.OutBack )
            .SetUpdate( UpdateType.Late, true );

        scopeEffect.rectTransform
            .DOSizeDelta( scopeEffectSize, returnTime )
            .SetEase( Ease.OutBack )
            .SetUpdate( UpdateType.Late, true );

        scope.rectTransform
            .DOSizeDelta( scopeSize, returnTime )
            .SetEase( Ease.OutBack )
            .SetUpdate( UpdateType.Late, true );

        yield return new WaitForSecondsRealtime( returnTime );
    }

    //回転動作
    IEnumerator RunRolling() {

        float time      = 0.3f;
        float atitude   = 1.2f;

        // Punches the Z rotation by 1.2 degrees over 0.3s with vibrato 10 and elasticity 1, so
        // each layer shakes and returns to its starting angle.
        scopeUnmask.rectTransform.DOPunchRotation(
            Vector3.forward * atitude, time, 10, 1f )
            .SetUpdate( UpdateType.Late, true );

        scopeEffect.rectTransform.DOPunchRotation(
            Vector3.forward * atitude, time, 10, 1f )
            .SetUpdate( UpdateType.Late, true );

        scope.rectTransform.DOPunchRotation(
            Vector3.forward * atitude, time, 10, 1f )
            .SetUpdate( UpdateType.Late, true );

        yield return new WaitForSecondsRealtime( time );

    }

    //スコープの初期化
    public override void SetScopeScale( float scale ) {
        // Only the first call applies. Later calls return at once, so the scale factors never
        // compound.
        if( IsInitialize )
            return;

        scope.rectTransform.sizeDelta       = scope.rectTransform.sizeDelta * scale;
        scopeEffect.rectTransform.sizeDelta = scopeEffect.rectTransform.sizeDelta * scale;
        scopeUnmask.rectTransform.sizeDelta = scopeUnmask.rectTransform.sizeDelta * scale;

        Initialize();
        IsInitialize = true;
    }

}
