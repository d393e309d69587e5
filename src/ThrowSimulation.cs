/*
 * Flies this object towards a target along a ballistic arc inside a coroutine. It then shakes or
 * punches the main camera, depending on throwImpact, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ThrowSimulation : MonoBehaviour {
    public float firingAngle = 45.0f;
    public float gravity = 9.8f;

    public ThrowImpact throwImpact;

    //Called from somewhere to fire the projectile
    public void Run(Transform target) {
        StartCoroutine(SimulateProjectile(target));
    }

    IEnumerator SimulateProjectile(Transform target) {
        float target_Dist = Vector3.Distance(transform.position, target.position);

        // Solves the range equation R = v²·sin(2θ)/g for v². E.g. 10 m at 45° with g = 9.8 gives
        // v² = 98, so Vx = Vy ≈ 7.0 and the flight lasts about 1.43 s.
        float velocitySquared = target_Dist / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        float Vx = Mathf.Sqrt(velocitySquared) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(velocitySquared) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        float flightDuration = target_Dist / Vx;

        // Facing the target makes the local z axis used by Translate point along the throw.
        transform.rotation = Quaternion.LookRotation(target.position - transform.position);

        float elapse_time = 0;

        while (elapse_time < flightDuration) {
            // The vertical speed drops by gravity × elapsed time, while forward speed stays
            // constant, both in local space.
            transform.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

            elapse_time += Time.deltaTime;

            yield return null;
        }

        if (throwImpact == ThrowImpact.ShakePosition) {
            var vibrate = new Vector3(5, 5, 0);

            // A new camera tween starts only when none exists or the shared one has stopped, so
            // overlapping impacts do not stack shakes.
            if (EvnoraFunc.cameraTweener == null || EvnoraFunc.cameraTweener.IsPlaying() == false) {
                EvnoraFunc.cameraTweener = Camera.main.transform.DOShakePosition(0.25f, vibrate, 5000, 50f, false);
            }


        } else if (throwImpact == ThrowImpact.PunchPosition) {
            var vibrate = new Vector3(-5, -5, 0);

            if (EvnoraFunc.cameraTweener == null || EvnoraFunc.cameraTweener.IsPlaying() == false) {
                EvnoraFunc.cameraTweener = Camera.main.transform.DOPunchPosition(vibrate, 0.5f, 1, 0.1f, false);
            }
        }

        // Destruction comes after the impact effect, ending both the coroutine and the object.
        Destroy(gameObject);
    }

    public enum ThrowImpact {
        ShakePosition,
        PunchPosition
    }
}
