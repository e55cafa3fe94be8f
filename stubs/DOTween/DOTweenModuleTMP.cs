// Stand-in for DOTween's TextMesh Pro module (DG.Tweening.DOTweenModuleTMP): fading a TMP text.
using UnityEngine;
using TMPro;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class DOTweenModuleTMP
    {
        public static TweenerCore<float, float, FloatOptions> DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration, Plugs.Float);
        }
    }
}
