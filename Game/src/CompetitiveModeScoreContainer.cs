/*
 * Fills a score panel from the competitive mode manager according to the current team. With team A
 * current, it shows team B's emoji on team B's colour inside a first-round frame and hides the
 * photo, score holder and score text. Any other current team shows team A's current-round player
 * photo and team A's current-round score.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CompetitiveModeScoreContainer : RectTransformBehaviour {
    [Header("References")]
    [SerializeField]
    protected GameObject _parentObject;
    [SerializeField]
    protected TextMeshProUGUI _scoreText;
    [SerializeField]
    protected PlayerPhotoDisplay _playerPhotoDisplay;
    [SerializeField]
    protected Image _teamEmoji;
    [SerializeField]
    protected Image _teamEmojiBackground;
    [SerializeField]
    protected Image _scoreHolder;
    [SerializeField]
    protected Image _firstRoundEmojiFrame;

    public void Setup(SOLBEZODisplayType displayType) {
        // Set first because _displayType is passed to the photo display's Init below.
        SetDisplayType(displayType);
        _parentObject.SetActive(true);
       
        // Both sides are cast to int, so this compares the enums' numeric values.
        if((int)CompetitiveModeManager.Singleton().currentTeamIndex == (int)TeamIndex.TeamA ) {
            _playerPhotoDisplay.gameObject.SetActive( false );
            _teamEmoji.gameObject.SetActive( true );
            _teamEmoji.sprite = CompetitiveModeManager.Singleton().teamB.teamEmoji;
            _teamEmojiBackground.color = CompetitiveModeManager.Singleton().teamB.teamColor;
            _scoreHolder.enabled = false;
            _firstRoundEmojiFrame.gameObject.SetActive(true);
            _scoreText.gameObject.SetActive(false);
        }
        else {
            _playerPhotoDisplay.gameObject.SetActive(true);
            _teamEmoji.gameObject.SetActive(false);
            _playerPhotoDisplay.Init( CompetitiveModeManager.Singleton().GetCurrentRoundPlayerData( TeamIndex.TeamA ), _displayType, CompetitiveModeManager.Singleton().teamA );
            _scoreHolder.enabled = true;
            _firstRoundEmojiFrame.gameObject.SetActive(false);
            _scoreText.text = CompetitiveModeManager.Singleton().GetTeamCurrentRoundScore( TeamIndex.TeamA ).ToString(); 
        }
    }
}
