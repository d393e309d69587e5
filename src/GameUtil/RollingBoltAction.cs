/*
 * Plays a bolt action sequence after a shot. A coroutine waits, plays a sound, tweens an extra
 * camera rotation out and back, and drives a radial fill on the shot button's image in step.
 * isComplete is false while the sequence runs. UpdateRolling adds the current rotation to a camera
 * on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameUtil
{
    /// <summary>
    /// rolling bolt action
    /// </summary>
    public class RollingBoltAction
    {
        private Vector3 rollingAngle = Vector3.zero;
        private Vector3 rollingMax = new Vector3(0.2f, -0.5f, 12f);
        /// <summary>
        /// x is the wait before the action, y the swing-out time and z the return time. All are
        /// zero by default, so without weapon data the waits and tweens are zero-length.
        /// </summary>
        private Vector3 rollingDelay = Vector3.zero;

        public bool isComplete = true;

        public GameObject shotButton;

        public void Initialize(WeaponData weaponData)
        {
            if (weaponData != null)
            {
                rollingMax.z = weaponData.boltAngle;
                rollingDelay = weaponData.boltDelay;
            }
        }

        public void OnShot(MonoBehaviour component)
        {
            // A sequence already running is not stopped, so a second call runs alongside it.
            component.StartCoroutine(RunRollingBoltAction());
        }

        IEnumerator RunRollingBoltAction()
        {
            isComplete = false;

            yield return new WaitForSeconds(rollingDelay.x);

            PlaySoundBoltAction();

            // The tilt scales with field of view. For example, 60 gives x = 74/150 ≈ 0.49 and y =
            // -74/60 ≈ -1.23, while z keeps the weapon's bolt angle.
            rollingMax.x = (Camera.main.fieldOfView + 14) / 150;
            rollingMax.y = -(Camera.main.fieldOfView + 14) / 60;

            DOTween.To(() => rollingAngle, x => rollingAngle = x, rollingMax, rollingDelay.y).SetEase(Ease.OutQuint);

            if (shotButton != null && shotButton.GetComponentInChildren<Image>() != null)
            {
                shotButton.GetComponentInChildren<Image>().fillClockwise = true;
                shotButton.GetComponentInChildren<Image>().fillAmount = 0;
                // The fill runs from 0 to 1 clockwise over the swing-out time; the block below
                // reverses it from 1 to 0 counterclockwise over the return time.
                shotButton.GetComponentInChildren<Image>().DOFillAmount(1f, rollingDelay.y);
            }

            yield return new WaitForSeconds(rollingDelay.y);

            // This tween starts only after the swing-out wait, so the two tweens on rollingAngle
            // do not overlap.
            DOTween.To(() => rollingAngle, x => rollingAngle = x, Vector3.zero, rollingDelay.z).SetEase(Ease.OutQuint);

            if (shotButton != null && shotButton.GetComponentInChildren<Image>() != null)
            {
                shotButton.GetComponentInChildren<Image>().fillClockwise = false;
                shotButton.GetComponentInChildren<Image>().fillAmount = 1;
                shotButton.GetComponentInChildren<Image>().DOFillAmount(0f, rollingDelay.z);
            }

            yield return new WaitForSeconds(rollingDelay.z);

            isComplete = true;
        }

        public void UpdateRolling(GameObject camera)
        {
            // Skipped at rest, so a zero angle leaves the camera rotation untouched.
            if (camera && !rollingAngle.Equals(Vector3.zero))
            {
                Quaternion rotation = camera.transform.localRotation;
                rotation.eulerAngles += rollingAngle;
                camera.transform.localRotation = rotation;
            }
        }

        void PlaySoundBoltAction()
        {
            if (WeaponManager.Instance.WeaponSound)
                WeaponManager.Instance.WeaponSound.PlaySoundBoltAction();
        }
    }

}
