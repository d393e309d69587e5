/*
 * Plays a scripted final shot. Active stores the actors, camera, hit data and callback, then
 * DirectMovement fires a projectile, and RunMovementCamera flies the camera toward the hit point,
 * hitting the actors it passes and briefly slowing the timeline on each hit. Afterwards the
 * filters turn off, the callback receives the hit data and actors is cleared. ActiveFailedDirect
 * instead plays a climb animation on one target, swings the camera to its head and then asks
 * GameManager to check the enemy-goal rule.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DirectManager : MonoBehaviour
{

    #region Public Var

    public static DirectManager Instance;

    [Header("Projectile")]
    public GameObject projectilePrefab;

    [Header("Movement Time")]
    public float cameraMoveTime = 1.5f;

    [Header("Enable ShakeCamera")]
    public bool enableShakeCamera = false;
    #endregion

    #region Private Var

    Camera activeCamera;
    GameUtil.HitData hitData;
    List<Actor> actors = null;
    DelegateFunc.callParam04<GameUtil.HitData> call = null;

    #endregion


    Vector3 directMovementVelocity = Vector3.zero;
    /// <summary>
    /// Multiplier on how fast the camera timeline advances: 1 is normal speed, and RunScaleTime
    /// drops it to 0.01.
    /// </summary>
    float scaleTime = 1.0f;


    /// <summary>
    /// Keeps overlapping hits from starting a second RunScaleTime while one is already running.
    /// </summary>
    bool slowFlag = false;


    /// <summary>
    /// True from Active until DirectMovement clears actors; ActiveFailedDirect never sets actors,
    /// so it does not make this true.
    /// </summary>
    public bool IsLastDirect
    {
        get
        {
            if (actors != null)
                return true;
            else
                return false;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    public void Active(List<Actor> actors, Camera activeCamera, GameUtil.HitData hitData, DelegateFunc.callParam04<GameUtil.HitData> call)
    {

        this.actors = actors;
        this.activeCamera = activeCamera;
        this.call = call;
        this.hitData = hitData;

        // A tiny near plane and no parent let the camera fly close to the target in world space
        // without clipping or following its former parent.
        activeCamera.nearClipPlane = 0.01f;
        activeCamera.transform.parent = null;

        GameManager.Instance.OnDirectMode();
        directMovementVelocity = (hitData.point - activeCamera.transform.position).normalized;

        for (int i = 0; i < actors.Count; i++)
        {
            // Keeps skinned meshes updating their bounds while the camera moves past them, so they
            // are not culled mid-shot.
            if (actors[i].transform.GetComponentInChildren<SkinnedMeshRenderer>())
                actors[i].transform.GetComponentInChildren<SkinnedMeshRenderer>().updateWhenOffscreen = true;

        }


        StartCoroutine(DirectMovement());

    }

    IEnumerator DirectMovement()
    {

        GameSound.Instance.PlaySoundLastShot();

        yield return null;

        GameObject projectile = Instantiate(projectilePrefab);
        // Spawns one unit ahead of and half a unit below the camera, facing the same way; its
        // tween ends 0.1 s before cameraMoveTime.
        projectile.transform.position = activeCamera.transform.position + activeCamera.transform.forward - activeCamera.transform.up * 0.5f;
        projectile.transform.rotation = activeCamera.transform.rotation;
        if (projectile.GetComponent<ParticleCollisionInstance>() != null)
        {
            projectile.GetComponent<ParticleCollisionInstance>().DOTweenMove(hitData.point, cameraMoveTime - 0.1f, DG.Tweening.Ease.Linear, hitData);
        }

        GameManager.Instance.EnableMangaFlashFilter(true);
        GameManager.Instance.EnableRadialBlurFilter(true);
        GameManager.Instance.EnableRanbowFilter(false);
        yield return StartCoroutine(RunMovementCamera(projectile));
        GameManager.Instance.EnableMangaFlashFilter(false);
        GameManager.Instance.EnableRadialBlurFilter(false);

        if (call != null)
            call.Invoke(hitData);

        actors = null;

    }



    IEnumerator RunMovementCamera(GameObject projectile)
    {

        Vector3 startPosition = activeCamera.transform.position;
        // The camera stops 2.5 units short of the hit point, measured along its starting view
        // direction.
        Vector3 endPosition = hitData.point - activeCamera.transform.forward * 2.5f;

        activeCamera.transform.DOShakePosition(cameraMoveTime, 1.5f, 10, 180.0f, false, false);

        float current = 0.0f;

        int index = 0;
        scaleTime = 1.0f;
        // current advances by deltaTime times scaleTime. With cameraMoveTime 1.5 at 60 fps, a
        // normal frame moves the camera about 1.1% of the path and a slowed frame about 0.011%.
        while (current <= cameraMoveTime)
        {

            // An empty actors list ends the loop before any movement happens.
            if (index < 0 || actors.Count <= index)
                break;

            yield return null;

            if (projectile != null)
            {
                activeCamera.transform.LookAt(projectile.transform);

                ParticleCollisionInstance pci = projectile.GetComponent<ParticleCollisionInstance>();
                if (pci != null)
                    pci.scaleTime = scaleTime;
            }

            Vector3 pos = Vector3.Lerp(startPosition, endPosition, current / cameraMoveTime);
            activeCamera.transform.position = pos;
            // Actors are hit in list order, at most one per frame, once the projectile is within 3
            // units; the index bound stops before the last entry.
            if (index >= 0 && index < actors.Count - 1 && Vector3.Distance(projectile.transform.position, actors[index].transform.position) < 3.0f)
            {
                actors[index].OnTriggerHit(null);

                if (slowFlag == false)
                {
                    StartCoroutine(RunScaleTime());
                }

                index++;
            }

            current += Time.deltaTime * scaleTime;
        }

    }

    IEnumerator RunScaleTime()
    {
        slowFlag = true;
        scaleTime = 0.01f;
        // WaitForSeconds counts game time, independent of the scaleTime field.
        yield return new WaitForSeconds(1f);
        scaleTime = 1.0f;
        slowFlag = false;
    }

    public void ActiveFailedDirect(Camera activeCamera, Actor target)
    {

        this.activeCamera = activeCamera;
        activeCamera.transform.parent = null;

        GameManager.Instance.OnDirectMode();

        StartCoroutine(RunLastFailedDirect(target));

    }

    IEnumerator RunLastFailedDirect(Actor target)
    {

        // Resets rotation and enables root motion, so the crossfade to ClimbingEnd (0.05 s, layer
        // 0) moves the actor itself.
        target.transform.rotation = Quaternion.identity;

        target.animator.enabled = true;
        target.animator.applyRootMotion = true;
        target.animator.CrossFade("ClimbingEnd", 0.05f, 0);

        yield return StartCoroutine(RunMovementFailedCamera(target, 3.25f));

        yield return null;
        // Runs one frame after the camera finishes, then hands the outcome to the end-rule check.
        GameManager.Instance.CheckGameEndRule(GameManager.GameEndRuleType.EnemyGole);

    }

    IEnumerator RunMovementFailedCamera(Actor target, float time)
    {

        Vector3 startPosition = activeCamera.transform.position;
        Vector3 endPosition = target.Head.position - activeCamera.transform.forward * 2.5f;

        Quaternion beginQuat = activeCamera.transform.rotation;

        for (float current = 0.0f; current <= time; current += Time.deltaTime)
        {

            yield return null;

            Vector3 toHead = target.Head.position - activeCamera.transform.position;
            // FromToRotation times the current rotation gives the orientation facing the head; the
            // weight current/time walks from the starting rotation toward it.
            Quaternion headQuat = Quaternion.FromToRotation(activeCamera.transform.forward, toHead) * activeCamera.transform.rotation;
            activeCamera.transform.rotation = Quaternion.Lerp(beginQuat, headQuat, current / time);

            Vector3 pos = Vector3.Lerp(startPosition, endPosition, current / time);

            activeCamera.transform.position = pos;
            // Recomputed each frame, so the camera keeps following the moving head from 2.5 units
            // back along its current view.
            endPosition = target.Head.position - activeCamera.transform.forward * 2.5f;

        }

    }

}
