/*
 * Designer asset holding the pass artwork per pass type, a saved flag recording that a local pass
 * was seen, and the polling interval PassManager uses to detect pass changes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PassConfig", menuName = "ScriptableObject/PassConfig")]
public class PassConfig : ScriptableObject
{
    [Header("References")]
    [SerializeField] protected Sprite _oneDayPassSprite;
    [SerializeField] protected Sprite _threeDayPassSprite;
    [SerializeField] protected Sprite _thirtyDayPassSprite;
    [SerializeField] protected Sprite _lifetimePassSprite;
    /// <summary>
    /// Set true when a pass reward sequence completes; PassManager.AttemptToShowPassExpiredPopup
    /// reads it and clears it after showing the popup once.
    /// </summary>
    [SerializeField] protected PlayerPrefBool _prevHasLocalPassCheckPref;
    
    [Header("Settings")]
    [SerializeField] protected float _checkPassTypeChangedDelay = 1f;

    public PlayerPrefBool prevHasLocalPassCheckPref
    {
        get { return _prevHasLocalPassCheckPref; }
    }
    
    public float checkPassTypeChangedDelay
    {
        get { return _checkPassTypeChangedDelay; }
    }

    /// <summary>
    /// Only the four timed and lifetime types have sprites. None and every premium type fall to
    /// default and return null.
    /// </summary>
    public Sprite GetSpriteForPassType(PassType passType)
    {
        switch(passType)
        {
            case PassType.OneDay:
                return _oneDayPassSprite;
            case PassType.ThreeDay:
                return _threeDayPassSprite;
            case PassType.ThirtyDay:
                return _thirtyDayPassSprite;
            case PassType.Lifetime:
                return _lifetimePassSprite;
            default:
                return null;
        }
    }
}
