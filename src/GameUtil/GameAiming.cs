/*
 * Holds an accumulated aiming rotation that touch input or a tween changes, and that is added onto
 * a camera's local rotation when applied. InitializeCamera sets the starting pitch and limits.
 * OnAimingAction nudges and clamps the angle, DOAim animates it toward a target, and UpdateAiming
 * applies it.
 */
using UnityEngine;
using DG.Tweening;

namespace GameUtil
{
    /// <summary>
    /// game aiming
    /// </summary>
    public class GameAiming
    {
        private Vector3 aimingAngle = Vector3.zero;

        private float aimingSensi = 3;

        public float AimingSensi { get { return aimingSensi; } set { aimingSensi = value; } }

        private float aimingAngleVerticalMax = 90;
        private float aimingAngleHorizontalMax = 90;
        /// <summary>
        /// Min limits are used negated as lower bounds, so a min of 90 means -90.
        /// </summary>
        private float aimingAngleVerticalMin = 90;
        private float aimingAngleHorizontalMin = 90;

        public void InitializeCamera(float pitch, float aimingAngleVerticalMax, float aimingAngleHorizontalMax, float aimingAngleVerticalMin, float aimingAngleHorizontalMin)
        {
            aimingAngle.x = pitch;
            this.aimingAngleVerticalMax = aimingAngleVerticalMax;
            this.aimingAngleHorizontalMax = aimingAngleHorizontalMax;
            this.aimingAngleVerticalMin = aimingAngleVerticalMin;
            this.aimingAngleHorizontalMin = aimingAngleHorizontalMin;
        }

        public void OnAimingAction(Vector2 deltaPosition)
        {
            //각도 변경	
            aimingAngle.y += deltaPosition.x * Mathf.Deg2Rad * aimingSensi;
            // Horizontal input changes y and vertical input changes x, with the sign flipped so
            // upward input lowers x. For example, an x delta of 3 with sensitivity 3 adds 3 ×
            // 0.01745 × 3 ≈ 0.157 to y.
            aimingAngle.x -= deltaPosition.y * Mathf.Deg2Rad * aimingSensi;
            // Clamping after every nudge keeps each axis between its negated min and its max.
            aimingAngle.y = Mathf.Clamp(aimingAngle.y, -aimingAngleVerticalMin, aimingAngleVerticalMax);
            aimingAngle.x = Mathf.Clamp(aimingAngle.x, -aimingAngleHorizontalMin, aimingAngleHorizontalMax);
        }

        public void UpdateAiming(GameObject camera)
        {
            Quaternion rotation = camera.transform.localRotation;
            // The angle is added to the camera's current rotation, not written over it, so
            // applying it twice in a frame adds it twice.
            rotation.eulerAngles += aimingAngle;
            camera.transform.localRotation = rotation;
        }

        public void DOAim(Vector3 target, float duration, Ease ease)
        {
            // The tween writes aimingAngle directly and skips the clamp in OnAimingAction, so the
            // target is stored as given.
            DOTween.To(() => aimingAngle, x => aimingAngle = x, target, duration).SetEase(ease);
        }
    }
}
