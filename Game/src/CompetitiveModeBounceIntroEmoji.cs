/*
 * Punch-scales the intro emoji on each countdown step with a matching three, two or one sound, and
 * gives a separately tuned final punch with no sound when gameplay starts.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class CompetitiveModeBounceIntroEmoji : RectTransformBehaviour {
    [Header("References")]
    [SerializeField]
    protected GameObject _introEmoji;

    [Header("Animation Settings")]
    [SerializeField]
    protected Vector3 _bounceScaleTo;
    [SerializeField]
    protected Vector3 _finalBounceScaleTo;
    [SerializeField]
    protected float _finalBounceScaleDuration;
    [SerializeField]
    protected float _bounceScaleDuration = 1f;

    public void Bounce(int counterIndex) {
        // Vibrato 0 and elasticity 1 give one punch out and back. Indices 0, 1 and 2 play Three,
        // Two and One, and any other index bounces silently.
        _introEmoji.transform.DOPunchScale( _bounceScaleTo,_bounceScaleDuration, 0, 1f );

        if (counterIndex == 0 ) {
            AudioManager.Singleton().gameplay.Three();
        }
        else if (counterIndex == 1 ) {
            AudioManager.Singleton().gameplay.Two();
        }
        else if (counterIndex == 2 ) {
            AudioManager.Singleton().gameplay.One();
        }
    }

    public void FinalBounce() {
        _introEmoji.transform.DOPunchScale(_finalBounceScaleTo, _finalBounceScaleDuration, 0, 1f);
    }
}
