/*
 * Turns a single touch held near a screen edge into a steady aiming drift, and fades edge
 * indicator images in or out to match. InitEdgeAiming must run before UpdateEdgeAiming, since it
 * fills the image array from the game controller. Each UpdateEdgeAiming call recomputes the
 * current edge flags and compares them with the previous ones, so a fade starts only when an edge
 * changes state. At most one edge is active per call, with left and right checked before top and
 * bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameUtil
{
    /// <summary>
    /// game aiming 에지
    /// </summary>
    public class EdgeAiming
    {
        /// <summary>
        /// Indices 0 to 3 mean left, right, up and down in every array here. showEdgePrev holds
        /// what is shown now, and showEdgeCurr holds what this call wants shown.
        /// </summary>
        private bool[] showEdgePrev = new bool[4];
        private bool[] showEdgeCurr = new bool[4];

        private Image[] imageEdge = new Image[4];

        private Vector3 bottomPosition = Vector3.zero;

        public void InitEdgeAiming()
        {
            for (int i = 0; i < 4; i++)
            {
                showEdgePrev[i] = false;
                showEdgeCurr[i] = false;
            }

            imageEdge[0] = GameManager.Instance.gameController.imageLeft;
            imageEdge[1] = GameManager.Instance.gameController.imageRight;
            imageEdge[2] = GameManager.Instance.gameController.imageUp;
            imageEdge[3] = GameManager.Instance.gameController.imageDown;
        }

        public void UpdateEdgeAiming()
        {
            for (int i = 0; i < 4; i++)
            {
                showEdgeCurr[i] = false;
            }

            // No touch or two or more touches leave all flags false, so every shown indicator
            // fades out.
            if (HedgehogTeam.EasyTouch.EasyTouch.GetTouchCount() == 1)
            {
                Vector2 deltaPosition = Vector2.zero;
                Vector2 currentPos = HedgehogTeam.EasyTouch.EasyTouch.current.position;

                // The left zone is the outer 8% of the width and the right zone the outer 8% on
                // the other side. The top zone is above 70% of the height and the bottom zone
                // below 10%. In a corner the horizontal edge wins because of the else-if order.
                if (currentPos.x < Screen.width * 0.8f / 10f)
                {
                    showEdgeCurr[0] = true;

                    // The drift is 180 units per second scaled by frame time, so its rate does not
                    // depend on frame rate; GameAiming scales it further.
                    deltaPosition = -180 * Time.deltaTime * Vector2.right;
                }
                else if (currentPos.x > Screen.width * 9.2f / 10f)
                {
                    showEdgeCurr[1] = true;

                    deltaPosition = +180 * Time.deltaTime * Vector2.right;
                }
                else if (currentPos.y > Screen.height * 7f / 10f)
                {
                    showEdgeCurr[2] = true;

                    deltaPosition = +180 * Time.deltaTime * Vector2.up;
                }
                else if (currentPos.y < Screen.height * 1f / 10f)
                {
                    showEdgeCurr[3] = true;

                    deltaPosition = -180 * Time.deltaTime * Vector2.up;
                }

                if (deltaPosition != Vector2.zero)
                {
                    GameManager.Instance.gameController.GetGameAiming().OnAimingAction(deltaPosition);
                }
            }

            // This must run before the loop below, while showEdgePrev still holds the last call's
            // state, so the bottom image is moved only as it starts to appear.
            ResetBottomPosition();

            for (int i = 0; i < 4; i++)
            {
                if (showEdgeCurr[i])
                {
                    ShowImage(ref showEdgePrev[i], imageEdge[i]);
                }
                else
                {
                    HideImage(ref showEdgePrev[i], imageEdge[i]);
                }
            }
        }

        /// <summary>
        /// ShowImage and HideImage flip the passed flag by reference and fade only on a change, so
        /// holding an edge does not restart its fade on every call.
        /// </summary>
        void ShowImage(ref bool shown, Image image)
        {
            if (!shown)
            {
                shown = true;

                StartImageFade(image, 1f);
            }
        }

        void HideImage(ref bool shown, Image image)
        {
            if (shown)
            {
                shown = false;

                StartImageFade(image, 0f);
            }
        }

        void StartImageFade(Image image, float value)
        {
            if (image != null)
            {
                // Killing running tweens first lets a reversed fade replace the old one instead of
                // fighting it. Each fade lasts half a second.
                image.DOKill();
                image.DOFade(value, 0.5f);

                if (image.transform.childCount > 0)
                {
                    // Recurses into the first child only, so a chain of first-child images fades
                    // together. A first child without an Image ends the recursion through the null
                    // check.
                    StartImageFade(image.transform.GetChild(0).GetComponent<Image>(), value);
                }
            }
        }

        void ResetBottomPosition()
        {
            // 광고영역을 고려하여 variables 초기화
            if ((showEdgeCurr[3] && !showEdgePrev[3]) && imageEdge[3] != null)
            {
                // Scales the banner height by Screen.height over the device height reported by
                // ServiceManager, then adds the safe area's lower edge.
                float bottomY = AdMobService.Instance.GetBannerHeight() * Screen.height / ServiceManager.GetDeviceHieght() + Screen.safeArea.yMin;

                bottomPosition.Set(imageEdge[3].rectTransform.position.x, bottomY, imageEdge[3].rectTransform.position.z);

                imageEdge[3].rectTransform.position = bottomPosition;
            }
        }
    }
}
