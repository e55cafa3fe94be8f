// Stand-in for DOTween's Ease (DG.Tweening): the easing curves the game names, with DOTween's numbers; Unset eases as OutQuad, DOTween's default.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset = 0, Linear = 1, InSine = 2, InOutSine = 4, OutQuad = 6, InCubic = 8, OutQuint = 15,
        InExpo = 17, OutExpo = 18, InOutExpo = 19, OutElastic = 24, OutBack = 27, InOutFlash = 35
    }

    internal static class Easing
    {
        // f: elapsed fraction 0..1; the result is the fraction of the change applied (may overshoot).
        internal static float Evaluate(Ease ease, float f)
        {
            double t = f;
            switch (ease)
            {
                case Ease.Linear: return f;
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InCubic: return (float)(t * t * t);
                case Ease.OutQuint: return (float)(1 - Math.Pow(1 - t, 5));
                case Ease.InExpo: return t <= 0 ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0f : 1f;
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, 10 - 20 * t)) / 2);
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1) return t <= 0 ? 0f : 1f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.OutBack:
                    const double c = 1.70158;
                    return (float)(1 + (c + 1) * Math.Pow(t - 1, 3) + c * Math.Pow(t - 1, 2));
                case Ease.InOutFlash:
                    // Goes to the end, back to the start and to the end again, slow at each turn.
                    return (float)((1 - Math.Cos(3 * Math.PI * t)) / 2);
                default: return (float)(1 - (1 - t) * (1 - t));
            }
        }
    }
}
