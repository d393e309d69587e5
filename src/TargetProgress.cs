/*
 * Decides when the equipped weapon fires automatically by casting a ray through the screen centre
 * against the sphere colliders registered with AddTargetCollider. Each frame, Update picks a
 * routine by the exact runtime type of the weapon data. Rifles fire as soon as a target is hit,
 * the minigun forwards the aim result and fires while it is shootable, and other weapons run a
 * state machine that fills a radial gauge before each shot. Shots go through GameControlShot,
 * whose completion callback counts down the magazine. An empty magazine starts a reload gauge,
 * after which the magazine is refilled and zoom restored.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class TargetProgress : MonoBehaviour
{
	/// <summary>
	/// States of the gauge-driven cycle; the field defaults to TARGET_NONE. Rifles use only NONE
	/// and RELOAD, and the minigun uses none of them.
	/// </summary>
	enum TARGET_STATE {
		TARGET_NONE,
		TARGET_EXIST,
		TARGET_LOST,
        TARGET_COLD,
		TARGET_RELOAD,
	}

    List<SphereCollider> colliderList = new List<SphereCollider>();

    TARGET_STATE targetState;

    /// <summary>
    /// Seconds of grace left, during which IsHitable still reports a hit after the ray has left
    /// every target.
    /// </summary>
    float targetOutToleranceCounter = 0;
    int bulletInMagazine = 0;

    public UnityEngine.UI.Image gaugeTarget;
    public UnityEngine.UI.Image gaugeTargetHead;
    public UnityEngine.UI.Image gaugeReload;
    public UnityEngine.UI.Image gaugeReloadHead;

    public Color targetInColor = UnityEngine.Color.white;
    public Color targetOutColor = UnityEngine.Color.white;

    /// <summary>
    /// Static, so the last distance to a hit target is shared by all instances and readable through
    /// TargtDistance.
    /// </summary>
    static float targetDistance = 100;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
		// Exact type comparison: a subclass of RifleData or MinigunData falls through to the
		// default routine.
		if (WeaponManager.Instance.WeaponData.GetType() == typeof(RifleData))
		{
			UpdateRifleTargetState();
		}
		else if (WeaponManager.Instance.WeaponData.GetType() == typeof(MinigunData))
		{
			UpdateMinigunTargetState();
		}
		else
		{
			UpdateDefaultTargetState();
		}
		UpdateTargetGaugeHead();
		UpdateReloadGaugeHead();
    }
    
    public virtual void OnEnable()
    {

    }

    public virtual void OnDisable()
    {
        // Entering TARGET_NONE hides and resets both gauges; if the state is already TARGET_NONE,
        // SetTargetState does nothing.
        SetTargetState(TARGET_STATE.TARGET_NONE);
    }

    public void Initialize()
    {
        ResetBulletInMagazine();
        ResetTargetColliderRadius();
        SetTargetState(TARGET_STATE.TARGET_NONE);
    }

	void UpdateRifleTargetState()
	{
		// 타겟수집
		bool isHitable = IsHitable();

		// 상태머신
		switch (targetState)
		{
			case TARGET_STATE.TARGET_NONE:
				// Rifles use no gauge: a shot is requested on each frame a target is hit and no
				// FOV tween is running.
				if (isHitable && IsFovComplete()){
					OnShotPressed();

					// The count is checked right after the request; only when it is exactly 0 does
					// the rifle zoom out, hide the out button and start reloading.
					if (bulletInMagazine == 0)
					{ 
						PlaySoundReload();
						SetTargetState(TARGET_STATE.TARGET_RELOAD);
						GameManager.Instance.gameController.OnSniperZoomOut(false);
						GameManager.Instance.gameController.SetOutButtonVisible(false);
					}
				}
				break;

			case TARGET_STATE.TARGET_RELOAD:
				// The reload gauge is tweened from 1 down to 0 over reloadDelay, so reaching 0
				// marks the end of the reload.
				if (gaugeReload.fillAmount <= 0)
				{
					ResetBulletInMagazine();
					SetTargetState(TARGET_STATE.TARGET_NONE);
					GameManager.Instance.gameController.OnSniperZoomButtonClick();
					GameManager.Instance.gameController.SetOutButtonVisible(true);
				}
				break;
		}
	}
	void UpdateMinigunTargetState()
	{
		if (WeaponManager.Instance.Minigun != null)
		{
			// Targeting is refreshed every frame, which also advances the grace countdown in
			// IsHitable.
			WeaponManager.Instance.Minigun.Targeting = IsHitable();
			
			if (WeaponManager.Instance.Minigun.IsShootable)
			{
				OnShotPressed();
			}
		}
	}
    void UpdateDefaultTargetState()
    {
        // 타겟수집
        bool isHitable = IsHitable();

        // 상태머신
        switch (targetState)
        {
            case TARGET_STATE.TARGET_NONE:
                // Targeting only starts once no FOV tween is running.
                if (isHitable && IsFovComplete())
                    SetTargetState(TARGET_STATE.TARGET_EXIST);
                break;

            case TARGET_STATE.TARGET_EXIST:
                if (isHitable)
                {
                    // Fires only when the gauge tween, started on entering EXIST, has filled
                    // completely.
                    if (gaugeTarget.fillAmount >= 1)
                    {
                        OnShotPressed();
                        
                        if (bulletInMagazine > 0) {
                            SetTargetState(TARGET_STATE.TARGET_COLD);
                        } else {
                            PlaySoundReload();
                            SetTargetState(TARGET_STATE.TARGET_RELOAD);
                            GameManager.Instance.gameController.OnSniperZoomOut(false);
                            GameManager.Instance.gameController.SetOutButtonVisible(false);
                            GameManager.Instance.BasePlayerReloadAnimation();
                        }
                    }
                }
                else
                {
                    // Losing the target drains the gauge instead of clearing it, so regaining it
                    // while in LOST resumes filling from the current level.
                    SetTargetState(TARGET_STATE.TARGET_LOST);
                }
                break;

            case TARGET_STATE.TARGET_LOST:
                if (isHitable)
                {
                    SetTargetState(TARGET_STATE.TARGET_EXIST);
                }
                else
                {
                    if (gaugeTarget.fillAmount <= 0)
                    {
                        SetTargetState(TARGET_STATE.TARGET_NONE);
                    }
                }
                break;
                
            case TARGET_STATE.TARGET_COLD:
                // After a shot the gauge drains over shotColdDealy, and a new target can only be
                // taken once it is empty.
                if (gaugeTarget.fillAmount <= 0) {
                    SetTargetState(TARGET_STATE.TARGET_NONE);
                }
                break;

            case TARGET_STATE.TARGET_RELOAD:
                if (gaugeReload.fillAmount <= 0)
                {
                    ResetBulletInMagazine();
                    SetTargetState(TARGET_STATE.TARGET_NONE);
                    GameManager.Instance.gameController.OnSniperZoomButtonClick();
                    GameManager.Instance.gameController.SetOutButtonVisible(true);
                }
                break;
        }
    }

    void SetTargetState(TARGET_STATE state)
    {
        // Re-entering the current state does nothing, so a running gauge tween is never restarted
        // by a repeated request.
        if (targetState == state) return;
        targetState = state;

        switch (state)
        {
            case TARGET_STATE.TARGET_NONE:
                StopTargetGaugeFillAmount();
                StopReloadGaugeFillAmount();
                break;

            case TARGET_STATE.TARGET_EXIST:
                IncTargetGaugeFillAmount(WeaponManager.Instance.WeaponData.shotInDelay);
                break;

            case TARGET_STATE.TARGET_LOST:
                DecTargetGaugeFillAmount(WeaponManager.Instance.WeaponData.shotOutDelay);
                break;

            case TARGET_STATE.TARGET_COLD:
                DecTargetGaugeFillAmount(WeaponManager.Instance.WeaponData.shotColdDealy);
                break;
                
            case TARGET_STATE.TARGET_RELOAD:
                StopTargetGaugeFillAmount();
                DecReloadGaugeFillAmount(WeaponManager.Instance.WeaponData.reloadDelay);
                break;
        }
    }

    void IncTargetGaugeFillAmount(float delay)
    {
        gaugeTarget.DOKill();
        gaugeTarget.gameObject.SetActive(true);
        gaugeTargetHead.gameObject.SetActive(true);

        // Fill time scales with what is left: at fill 0.25 and delay 2, the gauge takes 1.5
        // seconds to reach 1.
        float duration = (1f - gaugeTarget.fillAmount) * delay;
        gaugeTarget.DOFillAmount(1, duration).SetEase(DG.Tweening.Ease.InQuad);
        gaugeTarget.color = targetInColor;
    }
    void DecTargetGaugeFillAmount(float delay)
    {
        gaugeTarget.DOKill();
        gaugeTarget.gameObject.SetActive(true);
        gaugeTargetHead.gameObject.SetActive(true);

        // Drain time scales with the current fill: 0.25 with delay 2 drains in 0.5 seconds.
        float duration = gaugeTarget.fillAmount * delay;
        gaugeTarget.DOFillAmount(0, duration).SetEase(DG.Tweening.Ease.OutQuad);
        gaugeTarget.color = targetOutColor;
    }
    void StopTargetGaugeFillAmount()
    {
        gaugeTarget.DOKill();
        gaugeTarget.fillAmount = 0;
        gaugeTarget.gameObject.SetActive(false);
        gaugeTargetHead.gameObject.SetActive(false);
    }
    void UpdateTargetGaugeHead()
    {
        if (gaugeTargetHead.gameObject.activeSelf)
        {
            // The head turns with the gauge: fill 0.75 gives 90 degrees, a full gauge 0 and an
            // empty one 360.
            float angle = (1f - gaugeTarget.fillAmount) * 360;
            gaugeTargetHead.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }
    void DecReloadGaugeFillAmount(float delay)
    {
        gaugeReload.DOKill();
        gaugeReload.gameObject.SetActive(true);
        gaugeReloadHead.gameObject.SetActive(true);
        
        // Unlike the target gauge, a reload always restarts from full and takes the whole
        // reloadDelay.
        gaugeReload.fillAmount = 1;
        gaugeReload.DOFillAmount(0, delay).SetEase(DG.Tweening.Ease.OutQuad);
    }
    void StopReloadGaugeFillAmount()
    {
        gaugeReload.DOKill();
        gaugeReload.fillAmount = 0;
        gaugeReload.gameObject.SetActive(false);
        gaugeReloadHead.gameObject.SetActive(false);
    }
    void UpdateReloadGaugeHead()
    {
        if (gaugeReloadHead.gameObject.activeSelf)
        {
            float angle = (1f - gaugeReload.fillAmount) * 360;
            gaugeReloadHead.transform.localRotation = Quaternion.Euler(0, 0, angle);
        }
    }

    void OnShotPressed()
    {
        // The shot handler is looked up on every request; with none in the scene, no shot happens
        // and the magazine is unchanged.
        GameControlShot shotHandler = FindObjectOfType<GameControlShot>();
        if (shotHandler != null)
        {
            shotHandler.OnShotButtonClick(OnShotComplete);
        }
    }

    void OnShotComplete()
    {
        --bulletInMagazine;
        GameManager.Instance.UI.SetBullet(bulletInMagazine);
    }

    bool IsHitable()
    {
        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width, Screen.height) * 0.5f);
        // Without a physics hit the search reaches 1000 units; with one, target colliders beyond
        // the first obstacle are ignored.
        float hitDistance = 1000f;
        
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            hitDistance = hit.distance;
        }

        foreach (SphereCollider collider in colliderList)
        {
            RaycastHit colliderHit;
            // The first registered collider hit wins, so list order decides which distance is
            // recorded.
            if (collider.Raycast(ray, out colliderHit, hitDistance))
            {
                TargetProgress.targetDistance = colliderHit.distance;

                // A hit refills the grace period from the weapon's shotOutTolerance.
                targetOutToleranceCounter = WeaponManager.Instance.WeaponData.shotOutTolerance;
                return true;
            }
        }

        if (targetOutToleranceCounter > 0)
        {
            // Example: a shotOutTolerance of 0.2 at 60 fps keeps reporting a hit for about 12
            // frames after the target is lost.
            targetOutToleranceCounter -= Time.deltaTime;
            return true;
        }
        else
        {
            targetOutToleranceCounter = 0;
            return false;
        }
    }

    public void AddTargetCollider(SphereCollider collider)
    {
        if (colliderList != null)
        {
            colliderList.Add(collider);
        }
    }

    public void RemoveTargetCollider(SphereCollider collider)
    {
        if (colliderList != null)
        {
            colliderList.Remove(collider);
        }
    }

    public static float TargtDistance
    {
        get
        {
            return targetDistance;
        }
    }
    bool IsFovComplete()
    {
        return (GameManager.Instance.gameController.GetComponent<GameControlFov>().IsComplete());
    }

    public void ResetTargetColliderRadius()
    {
        // A targetScale of 0 leaves radii untouched rather than shrinking the colliders to
        // nothing.
        if (WeaponManager.Instance.WeaponData.targetScale == 0) {
            return;
        }
        
        foreach (SphereCollider collider in colliderList)
        {
            var targetCollider = collider.GetComponent<TargetCollider>();
            if (targetCollider != null)
            {
                // Only colliders carrying a TargetCollider are scaled; e.g. a base radius of 2
                // with targetScale 1.5 becomes 3.
                collider.radius = targetCollider.ColliderRadius * WeaponManager.Instance.WeaponData.targetScale;
            }
        }
    }

    void ResetBulletInMagazine()
    {
        bulletInMagazine = WeaponManager.Instance.WeaponData.bulletPerMagazine;
        GameManager.Instance.UI.SetBullet(bulletInMagazine);
    }
    
    void PlaySoundReload()
	{
		if( WeaponManager.Instance.WeaponSound) WeaponManager.Instance.WeaponSound.PlaySoundReload();
	}
}
