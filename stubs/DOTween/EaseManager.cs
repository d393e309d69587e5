// Stand-in for DOTween's easing (DG.Tweening), not its code: Robert Penner's standard equations on a normalised time 0..1, for the eases the game names (any other falls to OutQuad, the default).
using System;

namespace DG.Tweening
{
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2);
        /// <summary>
        /// The overshoot is fixed here; in DOTween, SetEase(ease, overshoot) can change it for the
        /// Back eases.
        /// </summary>
        const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InQuad: return t * t;
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InOutExpo:
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.InOutBack:
                {
                    float s = Overshoot * 1.525f;
                    float u = t * 2f;
                    if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                default: return -t * (t - 2f);
            }
        }

        static float Pow(float x, int n) { return (float)Math.Pow(x, n); }
    }
}
