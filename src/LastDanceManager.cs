/*
 * Plays the end-of-stage sequence. The given camera glides to the stage's lastDanceCameraTrans,
 * the target turns around and loses its weapon and IK, then starts the dance saved in the
 * inventory data. IsLastDance reports true from Active until the sequence's callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using lorveVel;

public class LastDanceManager : MonoBehaviour
{
    public static LastDanceManager Instance;

    public float cameraMoveTime = 1f;
    public float cameraRotateTime = 1f;
    GameObject target;    
    Camera activeCamera;
    DelegateFunc.call call = null;
 
    public bool IsLastDance
    {
        get
        {
            if (target != null)
                return true;

            return false;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void Active(GameObject target,Camera activeCamera, DelegateFunc.call call)
    {
        this.target = target;
        this.activeCamera = activeCamera;
        this.call = call;

        // The tiny near plane keeps close geometry from being clipped. Unparenting lets the camera
        // tween freely, independent of its former parent.
        activeCamera.nearClipPlane = 0.01f;
        activeCamera.transform.parent = null;
        GameManager.Instance.OnLastDanceMode();
        
        StartCoroutine(DirectMovement());
    }

    IEnumerator DirectMovement()
    {
        yield return StartCoroutine(RunMovementCamera());

        if (call != null)
            call();

        // Cleared only after the callback runs, so IsLastDance is still true inside it.
        this.target = null;     
    }

    IEnumerator RunMovementCamera()
    {
        if (target == null)
            yield break;

        Transform cameraTrans = GameManager.Instance.currentStage.lastDanceCameraTrans;
        Vector3 startCameraPosition = activeCamera.transform.position;
        Vector3 destCameraPosition = cameraTrans.position;
        activeCamera.transform.DOMove(destCameraPosition, cameraMoveTime);

        yield return new WaitForSeconds(cameraMoveTime);


        // Stays 0 when the controller has no Quick180Turn clip, so the turn wait below takes no
        // time.
        float fPlayTime = 0;
        Animator animator = target.GetComponent<Animator>();
        if (animator)
        {
            AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
            for (int i = 0; i < clips.Length; i++)
            {
                string name = clips[i].name;

                if (name == "Quick180Turn")
                {
                    fPlayTime = clips[i].length;
                }
            }
        }

        // The 0.25 second rotation tween runs alongside the turn animation rather than before it.
        activeCamera.transform.DORotateQuaternion(cameraTrans.rotation, 0.25f);
        if (animator)
        {
            animator.CrossFade("Quick180Turn", 0.05f);
            yield return new WaitForSeconds(fPlayTime);
        }

        // Removes everything under the target's AttackWeaponSpot child, so the dance plays without
        // the weapon.
        EvnoraFunc.DestroyChildren(target.transform.GetComponentInChildren<AttackWeaponSpot>().transform);
        BodyIKControl ikControl = target.GetComponent<BodyIKControl>();
        if (ikControl)
        {
            ikControl.ikActive = false;
        }

        GameSound.Instance.PlaySoundStageSuccess();
        GameEffect.Instance.PlayGameFinishedEffect(target.transform);

        string danceName = Singleton<LocalFile>.Instance.inventorySaveData.selectDance;
        if (animator)
        {
            // The dance is only started here. The coroutine ends right after, so the callback runs
            // without waiting for the dance to finish.
            animator.CrossFade(danceName, 0.25f);
        }

    }
}
