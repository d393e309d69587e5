/*
 * Drives the main camera's field of view for pinch zoom. PinchIncreaseFov moves the view directly,
 * with rubber-band resistance once it is past the configured range. CheckPinchIncreaseEnd snaps
 * the view back once fewer than two touches remain, and ChangeFov tweens to a given value. The
 * runfovComplete flag, which IsComplete reports, is cleared when a tween starts and set one frame
 * after its duration ends.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class GameControlFov : MonoBehaviour
{
    float pinchSensi = 1f;
    float fovMin = 40;
    float fovMax = 60;
    float fovSpare = 10;

    bool runfovComplete = true;
    Coroutine fovCoroutine;

    // Use this for initialization
    void Start()
    {
        // Settings are copied once from a GameController on the same object; without one, the
        // field defaults stay in use.
        GameController controller = GetComponent<GameController>();
        if (controller)
        {
            pinchSensi = controller.pinchSensi;
            fovMin = controller.fovRange.x;
            fovMax = controller.fovRange.y;
            fovSpare = controller.fovSpare;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PinchIncreaseFov(float delta)
    {
        float fovOver = 0;
        if (delta < 0 && Camera.main.fieldOfView > fovMax)
        {
            fovOver = Camera.main.fieldOfView - fovMax;
        }
        else if (delta > 0 && Camera.main.fieldOfView < fovMin)
        {
            fovOver = fovMin - Camera.main.fieldOfView;
        }

        // Resistance only builds while moving further outside the range. Example: fovMax 60,
        // fovSpare 10, fov 65 and delta -2 give fovOver 5 and a ratio of 0.5, so the change is
        // halved. At 70 or beyond the ratio clamps to 0 and the pinch has no effect.
        float spareRatio = Mathf.Clamp01((fovSpare - fovOver) / fovSpare);

        // A positive delta narrows the view.
        Camera.main.fieldOfView -= delta * pinchSensi * spareRatio;
    }

    public void CheckPinchIncreaseEnd()
    {
        if (HedgehogTeam.EasyTouch.EasyTouch.GetTouchCount() < 2 && IsComplete())
        {
            if (Camera.main.fieldOfView > fovMax ||
                Camera.main.fieldOfView < fovMin)
            {
                StartPinchReverse();
            }
        }
    }

    public void StartPinchReverse()
    {
        if (Camera.main.fieldOfView > fovMax)
        {
            ChangeFov(fovMax, 0.3f);
        }
        else if (Camera.main.fieldOfView < fovMin)
        {
            ChangeFov(fovMin, 0.3f);
        }
    }

    public void ChangeFov(float fov, float duration)
    {
        runfovComplete = false;

        if (fovCoroutine != null)
        {
            // Stopping the earlier coroutine keeps it from setting the flag back to true while the
            // new tween is still running.
            StopCoroutine(fovCoroutine);
        }
        fovCoroutine = StartCoroutine(RunFov(fov, duration));
    }

    public bool IsComplete()
    {
        return runfovComplete;
    }

    IEnumerator RunFov(float fov, float duration)
    {
        runfovComplete = false;

        Camera.main.DOKill();
        Camera.main.DOFieldOfView(fov, duration).SetEase(DG.Tweening.Ease.OutCubic);
        yield return new WaitForSeconds(duration);

        yield return null;

        runfovComplete = true;
    }
}
