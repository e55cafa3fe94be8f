/*
 * Shows the round score at the end of a guessing round. Init parks a full-height sliding panel
 * just below this rect and sets up the player photo. UpdateScoreValue writes the score and resizes
 * its box, and PlaySlideIn plays a sound and tweens the panel up into place. Init has to run first
 * so that the panel starts off-screen and _displayType is set.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
public class GuesserOutroScoreDisplay : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected RectTransform _slidingScreenRect;
    [SerializeField] protected RectTransform _scoreTextParent;
    [SerializeField] protected TextMeshProUGUI _scoreText;
    [SerializeField] protected PlayerPhotoDisplay _playerPhotoDisplay;

    [Header("Config")]
    [SerializeField] protected float _oneDigitScoreWidth = 223.0f;
    [SerializeField] protected float _twoDigitScoreWidth = 350.0f;
    [SerializeField] protected float _slideInTime = 1.0f;
    [SerializeField] protected Ease _slideInEase = Ease.OutExpo;

    public void Init(SOLBEZODisplayType displayType)
    {
        _displayType = displayType;

        // The panel sits one full height below, with its height matched, so sliding its y to 0
        // covers this rect exactly.
        _slidingScreenRect.anchoredPosition = new Vector2(0.0f, -rectTransform.rect.height);
        _slidingScreenRect.sizeDelta = new Vector2(_slidingScreenRect.sizeDelta.x, rectTransform.rect.height);

        // Competitive mode also passes the current team definition to the photo display.
        if (ModeManager.Singleton().IsCompetitiveMode())
        {
            _playerPhotoDisplay.Init(PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode), _displayType, CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());    
        }
        else
        {
            _playerPhotoDisplay.Init(PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode), _displayType);
        }
    }

    public void UpdateScoreValue()
    {
        string scoreString = UIGameplayScreen.Doubleton(_displayType).GetRoundScore().ToString();
        _scoreText.text = scoreString;

        // E.g. a score of 7 uses _oneDigitScoreWidth (223), while 12, or any score of 10 or more,
        // uses _twoDigitScoreWidth (350).
        if (UIGameplayScreen.Doubleton(_displayType).GetRoundScore() < 10)
        {
            _scoreTextParent.sizeDelta = new Vector2(_oneDigitScoreWidth, _scoreTextParent.sizeDelta.y);
        }
        else
        {
            _scoreTextParent.sizeDelta = new Vector2(_twoDigitScoreWidth, _scoreTextParent.sizeDelta.y);
        }
    }

    public void PlaySlideIn()
    {
        AudioManager.Singleton().gameplay.TimesUpScoreReveal();

        _slidingScreenRect.DOAnchorPosY(0.0f, _slideInTime, false).SetEase(_slideInEase);
    }
}
