/*
 * Plays the who-goes-first wheel for two teams as a chain of tweens and delayed calls. The wheel
 * slides in, then the prompt text slides in, and the wheel spins. The prompt then slides out, the
 * winner's name and a goes-first line rise into place, and after a pause OnWheelSequenceComplete
 * fires. Each step starts from the completion callback of the step before, so DoWheelSequence
 * starts a fixed order. The owner calls UpdateSequence to feed frame time to the wheel. Once the
 * winner is known, the teams are recorded, a save is requested, and the primary display tells the
 * network layer the team order.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class TeamSetupWheelSequence : RectTransformBehaviour
{
    [SerializeField]
    [Header("Sequence Timing Settings")]
    protected float _timeBetweenWheelInAndTextIn = 0.5f;
    [SerializeField]
    protected float _timeBetweenTextInAndWheelSpin = 1.0f;
    [SerializeField]
    protected float _timeBetweenSpinCompleteAndWinnerReveal = 1.0f;
    /// <summary>
    /// This pause counts from when the winning text starts moving in, not from when it lands,
    /// because the delayed call is scheduled from that tween's start callback.
    /// </summary>
    [SerializeField]
    protected float _timeBetweenSequenceCompleteAndNextScreen = 5.0f;

    [Header("References")]
    [SerializeField]
    protected TeamSetupWheelContainer _teamSetupWheelContainer = null;
    [SerializeField]
    protected UnityEngine.GameObject _defaultViewObject = null;
    [SerializeField]
    protected TextMeshProUGUI _whoFirstText = null;
    [SerializeField]
    protected TextMeshProUGUI _winningTeamText = null;
    [SerializeField]
    protected TextMeshProUGUI _goesFirstText = null;

    [Header("Settings")]
    [SerializeField]
    protected CameraShaker.CameraShakeSettings _cameraShakeSettings;

    [Header("Wheel Animate In")]
    [SerializeField]
    protected UnityEngine.Vector2 _wheelOffscreenAnchoredPos = UnityEngine.Vector2.zero;
    [SerializeField]
    protected float _wheelAnimateInTime;
    [SerializeField]
    protected Ease _wheelAnimateInEase = Ease.Unset;

    [Header("Who First Animate In")]
    [SerializeField]
    protected UnityEngine.Vector2 _whoFirstOffscreenAnchoredPos = UnityEngine.Vector2.zero;
    [SerializeField]
    protected float _whoFirstAnimateInTime;
    [SerializeField]
    protected Ease _whoFirstAnimateInEase = Ease.Unset;

    [Header("Who First Animate Out")]
    [SerializeField]
    protected float _whoFirstAnimateOutTime;
    [SerializeField]
    protected Ease _whoFirstAnimateOutEase = Ease.Unset;

    [Header("Winning Text Animate In")]
    [SerializeField]
    protected float _winningTextOffscreenAnchoredPosY;
    [SerializeField]
    protected float _winningTextAnimateInDelay;
    [SerializeField]
    protected float _winningTextAnimateInTime;
    [SerializeField]
    protected Ease _winningTextAnimateInEase = Ease.Unset;
    
    [Header("Goes First Animate In")]
    [SerializeField]
    protected float _goesFirstTextAnimateInDelay;

    protected TeamDefinition _teamA = null;
    protected TeamDefinition _teamB = null;
    protected TeamIndex _winningTeamIndex = TeamIndex.TeamA;
    /// <summary>
    /// These are resting positions read from the editor-placed elements before they are moved
    /// offscreen. The tweens animate back to them.
    /// </summary>
    protected UnityEngine.Vector2 _wheelCenteredPos = UnityEngine.Vector2.zero;
    protected UnityEngine.Vector2 _whoFirstCenteredPos = UnityEngine.Vector2.zero;
    protected float _winningTextCenteredPosY = 0.0f;

    /// <summary>
    /// Starts as an empty delegate, so Invoke does not throw when nothing has subscribed.
    /// </summary>
    public Action OnWheelSequenceComplete = delegate { };


    /// <summary>
    /// Forwards the owner's frame delta to the wheel container's own update.
    /// </summary>
    public void UpdateSequence(float deltaTime)
    {
        _teamSetupWheelContainer.UpdateWheel(deltaTime);
    }

    public void DoWheelSequence(TeamDefinition teamA, TeamDefinition teamB, SOLBEZODisplayType displayType)
    {
        this._displayType = displayType;

        AudioManager.Singleton().music.CompetitiveIdle();

        this._teamA = teamA;
        this._teamB = teamB;

        this._defaultViewObject.SetActive(false);
        this.gameObject.SetActive(true);

        TurnOffWinningTeamText();

        SetupWhoFirstText();

        SetupWheel();

        AnimateWheelIn();
    }

    protected void TurnOffWinningTeamText()
    {
        _winningTeamText.gameObject.SetActive(false);
        _goesFirstText.gameObject.SetActive(false);
    }

    protected void SetupWhoFirstText()
    {
        // The position must be read before the move, because the value stored here is where the
        // text later tweens back to.
        _whoFirstCenteredPos = _whoFirstText.rectTransform.anchoredPosition;
        _whoFirstText.rectTransform.anchoredPosition = _whoFirstOffscreenAnchoredPos;
    }

    protected void SetupWheel()
    {
        _wheelCenteredPos = _teamSetupWheelContainer.rectTransform.anchoredPosition;
        _teamSetupWheelContainer.rectTransform.anchoredPosition = _wheelOffscreenAnchoredPos;

        _teamSetupWheelContainer.SetupWheel(_teamA, _teamB);
    }

    protected void AnimateWheelIn()
    {
        _teamSetupWheelContainer.rectTransform.DOAnchorPos(_wheelCenteredPos, _wheelAnimateInTime).SetEase(_wheelAnimateInEase).OnComplete(HandleAnimateWheelInComplete);
    }

    protected void HandleAnimateWheelInComplete()
    {
        AudioManager.Singleton().competitiveMode.WheelThud();
        CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, true);
        // DOTweenInvoke waits _timeBetweenWheelInAndTextIn seconds before the text tween. With the
        // default 0.5, the prompt starts half a second after the thud and shake.
        DOTweenInvoke(AnimateWhoFirstTextIn, _timeBetweenWheelInAndTextIn);
    }

    protected void AnimateWhoFirstTextIn()
    {
        AudioManager.Singleton().competitiveMode.TeamSetupText();
        _whoFirstText.rectTransform.DOAnchorPos(_whoFirstCenteredPos, _whoFirstAnimateInTime).SetEase(_whoFirstAnimateInEase).OnComplete(HandleAnimateWhoFirstTextInComplete);
    }

    protected void HandleAnimateWhoFirstTextInComplete()
    {
        DOTweenInvoke(SpinTheWheel, _timeBetweenTextInAndWheelSpin);
    }

    protected void SpinTheWheel()
    {
        // The handler is subscribed just before spinning and removed in HandleSpinComplete, so
        // each spin yields one callback and handlers do not pile up.
        _teamSetupWheelContainer.OnSpinComplete += HandleSpinComplete;
        _teamSetupWheelContainer.SpinTheWheel();
    }

    protected void HandleSpinComplete()
    {
        _teamSetupWheelContainer.OnSpinComplete -= HandleSpinComplete;

        DOTweenInvoke(AnimateWinnerReveal, _timeBetweenSpinCompleteAndWinnerReveal);
    }

    protected void AnimateWinnerReveal()
    {
        AnimateWhoFirstTextOut();
    }

    protected void AnimateWhoFirstTextOut()
    {
        AudioManager.Singleton().competitiveMode.TeamSetupText();
        _whoFirstText.rectTransform.DOAnchorPos(_whoFirstOffscreenAnchoredPos, _whoFirstAnimateOutTime).SetEase(_whoFirstAnimateOutEase).OnComplete(HandleAnimateWhoFirstTextOutComplete);
    }

    protected void HandleAnimateWhoFirstTextOutComplete()
    {
        _winningTeamIndex = _teamSetupWheelContainer.GetWinner();

        TeamDefinition winningTeam = null;
        TeamDefinition losingTeam = null;

        // Any index other than TeamA makes team B the winner and team A the loser.
        switch (_winningTeamIndex)
        {
            case TeamIndex.TeamA:
                winningTeam = _teamA;
                losingTeam = _teamB;
                break;
            default:
                winningTeam = _teamB;
                losingTeam = _teamA;
                break;
        }

        // For example, a team named Red shows as TEAM RED.
        _winningTeamText.text = string.Format("TEAM {0}", winningTeam.teamName.ToUpper());

        _winningTeamText.gameObject.SetActive(true);
        _goesFirstText.gameObject.SetActive(true);

        // This resting Y is the one target height for the winning text, the goes-first text and
        // the wheel. Both texts first jump to the same offscreen Y.
        _winningTextCenteredPosY = _winningTeamText.rectTransform.anchoredPosition.y;
        _winningTeamText.rectTransform.anchoredPosition = new UnityEngine.Vector2(_winningTeamText.rectTransform.anchoredPosition.x, _winningTextOffscreenAnchoredPosY);
        _goesFirstText.rectTransform.anchoredPosition = new UnityEngine.Vector2(_goesFirstText.rectTransform.anchoredPosition.x, _winningTextOffscreenAnchoredPosY);

        // OnStart fires when the delay ends and the tween begins. It triggers the team-chosen
        // sound, the shake, the winner animation and the countdown to SequenceComplete.
        _winningTeamText.rectTransform.DOAnchorPosY(_winningTextCenteredPosY, _winningTextAnimateInTime).SetEase(_winningTextAnimateInEase).SetDelay(_winningTextAnimateInDelay).OnStart(HandleAnimateWinningTextInBegin);

        // The goes-first text shares the duration and ease but has its own delay, so a larger
        // value makes it trail the team name.
        _goesFirstText.rectTransform.DOAnchorPosY(_winningTextCenteredPosY, _winningTextAnimateInTime).SetEase(_winningTextAnimateInEase).SetDelay(_goesFirstTextAnimateInDelay);

        _teamSetupWheelContainer.rectTransform.DOAnchorPosY(_winningTextCenteredPosY, _winningTextAnimateInTime).SetEase(Ease.OutBack).SetDelay(_winningTextAnimateInDelay);

        CompetitiveModeManager.Singleton().SetTeams(winningTeam, losingTeam);
        CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.PassThePhone);
        
        // The teams and the pass-the-phone screen are set before the save, so the saved data
        // already holds the chosen order.
        ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode);
        
        // Only the primary display type sends the team-order confirmation; other display types
        // stop after the save.
        if (_displayType == SOLBEZODisplayType.Primary)
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallConfirmTeamOrderAndSetToNextScreen(winningTeam.teamId, losingTeam.teamId);
        }
    }

    protected void HandleAnimateWinningTextInBegin()
    {
        AudioManager.Singleton().competitiveMode.TeamChosen();
        CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, true);
        _teamSetupWheelContainer.AnimateWinner(_winningTeamIndex);

        HandleAnimateTeamSelectionComplete();
    }

    protected void HandleAnimateTeamSelectionComplete()
    {
        DOTweenInvoke(SequenceComplete, _timeBetweenSequenceCompleteAndNextScreen);
    }

    protected void SequenceComplete()
    {
        OnWheelSequenceComplete.Invoke();
    }
}
