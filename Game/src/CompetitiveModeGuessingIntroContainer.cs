/*
 * Intro container for competitive guessing: it shows the current team's name and emoji at
 * countdown, and forwards each countdown bounce and the final gameplay bounce to its bounce emoji.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CompetitiveModeGuessingIntroContainer : IntroContainer {
    [Header("Competitive Mode References")]
    [SerializeField]
    protected TextMeshProUGUI _teamText;
    [SerializeField]
    protected Image _teamEmoji;
    [SerializeField]
    protected CompetitiveModeBounceIntroEmoji _bounceIntroEmoji;

    /// <summary>
    /// Empty overrides that skip the base implementation, so this container does nothing at the
    /// category callout or on entering gameplay.
    /// </summary>
    public override void CategoryCallout() {
    }

    public override void EnterCountdown() {
        gameObject.SetActive(true);
        string teamName = CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamName.ToUpper();
        _teamEmoji.sprite = CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamEmoji;
        // For example, a team named red is shown as TEAM RED!
        teamName = string.Format("TEAM {0}!", teamName );
        _teamText.text = teamName;
    }

    public override void GameplayCallout() {
        _bounceIntroEmoji.FinalBounce();
    }

    public override void EnterGameplay() {
    }

    public void Bounce( int counterIndex) {
        _bounceIntroEmoji.Bounce( counterIndex );
    }
}
