// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): tweens of canvas groups, graphics, images, layout elements and rect transforms.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.alpha, x => target.alpha = x, endValue, duration, Plugs.Float);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration, Plugs.Float);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, x => target.color = x, endValue, duration, Plugs.Col);
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.fillAmount, x => target.fillAmount = x, Math.Max(0f, Math.Min(endValue, 1f)), duration, Plugs.Float);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOMinSize(this LayoutElement target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.Make(target, () => new Vector2(target.minWidth, target.minHeight), x => { target.minWidth = x.x; target.minHeight = x.y; }, endValue, duration, Plugs.Vec2), snapping);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.Make(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, Plugs.Vec2), snapping);
        }

        public static TweenerCore<float, float, FloatOptions> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.Make(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, Plugs.Float), snapping);
        }

        public static TweenerCore<float, float, FloatOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.Make(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, Plugs.Float), snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.Make(target, () => target.anchoredPosition3D, x => target.anchoredPosition3D = x, endValue, duration, Plugs.Vec3), snapping);
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Snap(DOTween.Make(target, () => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, Plugs.Vec2), snapping);
        }

        // Moves to endValue while hopping numJumps times, each hop jumpPower high.
        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int n = Math.Max(1, numJumps);
            // Here the hops come from a sine on a single tweener: with numJumps 2, the added
            // height is jumpPower at a quarter and at three quarters of the way, and zero halfway.
            // DOTween instead builds the jump as a Sequence of eased up and down moves.
            Plug<Vector2, VectorOptions> plug = new Plug<Vector2, VectorOptions>
            {
                eval = (a, b, f) => a + (b - a) * f + new Vector2(0f, jumpPower * (float)Math.Abs(Math.Sin(f * n * Math.PI))),
                snap = Plugs.Vec2.snap
            };
            return Snap(DOTween.Make(target, () => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, plug), snapping);
        }

        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            Plug<Vector2, VectorOptions> plug = ShortcutExtensions.Punch<Vector2, VectorOptions>(vibrato, elasticity, (s, p, k) => s + p * k);
            plug.snap = Plugs.Vec2.snap;
            return Snap(DOTween.Make(target, () => target.anchoredPosition, x => target.anchoredPosition = x, punch, duration, plug), snapping);
        }

        static T Snap<T>(T t, bool snapping) where T : Tweener { t.snapping = snapping; return t; }
    }
}
