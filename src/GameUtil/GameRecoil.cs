/*
 * Drives a camera recoil kick after each shot and its gradual return to rest. OnShot restarts a
 * coroutine that moves recoilAngle from its current value to a random kick over a short time.
 * UpdateRecoil pulls the angle back toward zero and adds it to a camera's local rotation on each
 * call. The two share recoilBase, the kick direction stretched to full strength, and
 * recoilCurrent, the fraction already recovered, which UpdateRecoil interpolates from.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// game recoil
    /// </summary>
    public class GameRecoil
    {
        private Vector2 yawDirection = new Vector2(50, 50);
        private Vector2 yawMinMax = new Vector2(-2f, 2f);
        private Vector2 pitchMinMax = new Vector2(4f, 6f);
        private Vector2 timeMinMax = new Vector2(0.07f, 0.09f);

        private Vector2 returnMinMax = new Vector2(4f, 6f);
        private float returnSpeed = 5f;

        private float recoilMax = 15f;
        private float recoilCurrent = 1f;

        private Vector3 recoilAngle = Vector3.zero;
        public Vector3 RecoilAngle { get { return recoilAngle; } set { recoilAngle = value; } }
        private Vector3 recoilBase = Vector3.zero;

        private AnimationCurve returnCurve;
        private Coroutine recoilCoroutine;

        /// <summary>
        /// With null weaponData the default ranges stay in place and returnCurve stays null, so
        /// UpdateRecoil uses a constant factor of 1.
        /// </summary>
        public void Initialize(WeaponData weaponData)
        {
            if (weaponData != null)
            {
                yawDirection = weaponData.yawDirection;
                yawMinMax = weaponData.yawRange;
                pitchMinMax = weaponData.pitchRange;
                timeMinMax = weaponData.timeRange;
                returnMinMax = weaponData.returnSpeed;
                returnCurve = weaponData.returnCurve;
            }
        }

        public void OnShot(MonoBehaviour component, float scale)
        {
            // Stopping the running kick first makes a quick second shot start from the angle
            // reached so far, instead of two coroutines writing recoilAngle.
            if (recoilCoroutine != null)
            {
                component.StopCoroutine(recoilCoroutine);
            }

            recoilCoroutine = component.StartCoroutine(ShotRecoilApply(scale));
        }

        IEnumerator ShotRecoilApply(float scale)
        {
            returnSpeed = Random.Range(returnMinMax.x, returnMinMax.y);

            Vector3 startRecoilAngle = recoilAngle;

            // The sign of a value drawn from yawDirection picks a negative or positive yaw kick.
            // With the default (50, 50) it is never negative, so yaw falls in 0 to 2.
            float degreeY = Random.Range(yawDirection.x, yawDirection.y) < 0 ? Random.Range(yawMinMax.x, 0) : Random.Range(0, yawMinMax.y);

            // Pitch is negated, so the kick lowers x, and scale multiplies both pitch and yaw.
            Vector3 endRecoilAngle = new Vector3(-Random.Range(pitchMinMax.x, pitchMinMax.y), degreeY, 0) * scale;

            float time = Random.Range(timeMinMax.x, timeMinMax.y);

            // For example, a time of 0.08 gives a rate of 12.5, so t reaches 1 after about 0.08
            // seconds of frames.
            float rate = 1f / time;

            float t = 0;

            while (t < 1.0f)
            {
                t += Time.deltaTime * rate;

                recoilAngle = Vector3.Slerp(startRecoilAngle, endRecoilAngle, t);

                float degree = recoilAngle.magnitude;

                // recoilMax never shrinks from its starting 15, so one strong kick raises the
                // reference for later shots.
                recoilMax = Mathf.Max(recoilMax, degree);

                // For example, an angle of length 5 with recoilMax 15 gives a base three times
                // longer and a recoilCurrent of 1 - 5/15 ≈ 0.67. Lerp from that base at 0.67 then
                // yields the same angle.
                recoilBase = recoilAngle * recoilMax / degree;

                recoilCurrent = 1 - degree / recoilMax;

                yield return null;
            }
        }

        public void UpdateRecoil(GameObject camera)
        {
            if (!recoilAngle.Equals(Vector3.zero))
            {
                float evaluate = returnCurve != null ? returnCurve.Evaluate(recoilCurrent) : 1f;

                // Raising recoilCurrent toward 1 shrinks the angle. Lerp clamps at 1, where the
                // angle becomes exactly zero and the check above stops further updates.
                recoilCurrent += Time.deltaTime * returnSpeed * evaluate;

                recoilAngle = Vector3.Lerp(recoilBase, Vector3.zero, recoilCurrent);
            }

            if (camera)
            {
                Quaternion rotation = camera.transform.localRotation;
                rotation.eulerAngles += recoilAngle;
                camera.transform.localRotation = rotation;
            }
        }
    }
}
