// Stand-in for DOTween's UI module shortcuts (DG.Tweening, DOTweenModuleUI), not its code: Graphic alpha, Image fill, Slider value, RectTransform anchored x, y and size.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensionsUI
    {
        /// <summary>
        /// A float alpha tween here; DOTween's DOFade returns TweenerCore&lt;Color, Color,
        /// ColorOptions&gt; set to alpha only.
        /// </summary>
        public static TweenerCore<float> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.To(() => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration).SetTarget(target);
        }

        public static TweenerCore<float> DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.value, v => target.value = snapping ? Mathf.Round(v) : v, endValue, duration).SetTarget(target);
        }

        /// <summary>
        /// DOTween's DOAnchorPosX and DOAnchorPosY tween the Vector2 on one axis, returning
        /// TweenerCore&lt;Vector2, Vector2, VectorOptions&gt;; here they tween a float.
        /// </summary>
        public static TweenerCore<float> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.anchoredPosition.x, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = snapping ? Mathf.Round(x) : x;
                target.anchoredPosition = p;
            }, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<float> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.anchoredPosition.y, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = snapping ? Mathf.Round(y) : y;
                target.anchoredPosition = p;
            }, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.sizeDelta, v => target.sizeDelta = snapping ? ShortcutExtensions.Snap(v) : v, endValue, duration).SetTarget(target);
        }
    }
}
