// Stand-in for DOTween (DG.Tweening.Core.Easing): the easing curves.
using System;

namespace DG.Tweening.Core.Easing
{
    internal static class EaseManager
    {
        // p is the normalized time 0..1
        internal static float Evaluate(Ease ease, float p)
        {
            const float HalfPi = (float)(Math.PI / 2);
            switch (ease)
            {
                // Eases not listed here, such as the Back, Elastic and Bounce families, come out
                // linear in this stub, while DOTween computes each with its own curve.
                case Ease.Linear: return p;
                case Ease.InSine: return 1f - (float)Math.Cos(p * HalfPi);
                case Ease.OutSine: return (float)Math.Sin(p * HalfPi);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * p) - 1f);
                case Ease.InQuad: return p * p;
                case Ease.OutQuad: return p * (2f - p);
                case Ease.InOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                case Ease.InCubic: return p * p * p;
                case Ease.OutCubic: { float q = p - 1f; return q * q * q + 1f; }
                case Ease.InOutCubic: return p < 0.5f ? 4f * p * p * p : 1f - 4f * (1f - p) * (1f - p) * (1f - p);
                default: return p;
            }
        }
    }
}
