// Stand-in for DOTween's easing (DG.Tweening), not its code: Robert Penner's standard equations on a normalised time 0..1.
using System;

namespace DG.Tweening
{
    public static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2);
        const float TwoPi = (float)(Math.PI * 2);

        // overshootOrAmplitude: NaN for the defaults (Back 1.70158, Elastic 1); period 0 for the default.
        public static float Evaluate(Ease ease, float t, float overshootOrAmplitude = float.NaN, float period = 0f)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            bool unset = float.IsNaN(overshootOrAmplitude);
            float overshoot = unset ? 1.70158f : overshootOrAmplitude;
            float amplitude = unset ? 1f : overshootOrAmplitude;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Cos(t * HalfPi);
                case Ease.OutSine: return Sin(t * HalfPi);
                case Ease.InOutSine: return -0.5f * (Cos((float)Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1f - Pow(1f - t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1f));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t)) : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InElastic: return InElastic(t, amplitude, period > 0f ? period : 0.3f);
                case Ease.OutElastic: return Elastic(t, amplitude, period > 0f ? period : 0.3f);
                case Ease.InOutElastic:
                {
                    float p = period > 0f ? period : 0.45f;
                    return t < 0.5f ? 0.5f * InElastic(2f * t, amplitude, p) : 0.5f + 0.5f * Elastic(2f * t - 1f, amplitude, p);
                }
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((overshoot + 1f) * u + overshoot) + 1f; }
                case Ease.InOutBack:
                {
                    float s = overshoot * 1.525f;
                    float u = t * 2f;
                    if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - OutBounce(1f - 2f * t)) : 0.5f * OutBounce(2f * t - 1f) + 0.5f;
                default: return -t * (t - 2f);
            }
        }

        static float Sin(float x) { return (float)Math.Sin(x); }
        static float Cos(float x) { return (float)Math.Cos(x); }
        static float Pow(float x, int n) { return (float)Math.Pow(x, n); }

        static float InOut(float t, int n)
        {
            return t < 0.5f ? 0.5f * Pow(2f * t, n) : 1f - 0.5f * Pow(2f - 2f * t, n);
        }

        // An amplitude below 1 is taken as 1, as in Penner's equations.
        static float Elastic(float t, float amplitude, float period)
        {
            float a = Math.Max(1f, amplitude);
            float s = period / TwoPi * (float)Math.Asin(1f / a);
            return a * (float)Math.Pow(2, -10 * t) * Sin((t - s) * TwoPi / period) + 1f;
        }

        static float InElastic(float t, float amplitude, float period)
        {
            float a = Math.Max(1f, amplitude);
            float s = period / TwoPi * (float)Math.Asin(1f / a);
            float u = t - 1f;
            return -(a * (float)Math.Pow(2, 10 * u) * Sin((u - s) * TwoPi / period));
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
