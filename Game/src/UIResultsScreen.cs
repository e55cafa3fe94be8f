/*
 * Shows the round score and runs the sticker-reward sequence for the active player. On entry it
 * loads the player data and current reward tier, spawns the tier's reward cluster under the anchor
 * and prepares the progress bar. Only the Input role starts the fill. When the fill ends at or
 * above the tier threshold, it plays the bar's reward animation and then the "GetReward" animator
 * trigger. RevealStickers picks the choices and enables the buttons. A pick acquires the sticker,
 * advances the tier and fires "ShowNextReward", and ResetRewardObjects then swaps in the next
 * tier's cluster. When a fill ends below the threshold, the screen raises OnGoToStickerPlacement
 * if a sticker was picked during this visit, or OnGoToPlayerSelect if not. Each local step is sent
 * through the network layer, and the Receive...OverNetwork methods replay the same steps on the
 * other display.
 */
using System;
using UnityEngine;
using TMPro;

public class UIResultsScreen : UIScreen
{
    [Header("References")] 
    public PauseMenuOpenButton menuButton;
    [SerializeField] protected TextMeshProUGUI _pointsText;
    [SerializeField] protected RectTransform _rewardAnchor;
    [SerializeField] protected StickerRewardProgressBar _stickerRewardProgressBar;
    [SerializeField] protected Animator _animator;
    [SerializeField] protected TextMeshProUGUI _rewardMomentPromptText;

    [Header("Config")]
    [SerializeField] protected string _pointsTextFormatting = "### 'Points'";

    protected PlayerData _currentPlayerData;
    protected StickerRewardTier _currentRewardTier;
    protected StickerRewardCluster _currentRewardCluster;
    /// <summary>
    /// Set once a sticker is picked; it chooses which exit event fires when a fill ends below the
    /// threshold.
    /// </summary>
    protected bool _stickerAcquired;

    /// <summary>
    /// Empty default delegates let HandleFillAnimationComplete invoke these with no subscriber
    /// without a null reference.
    /// </summary>
    public Action OnGoToStickerPlacement = () => { };
    public Action OnGoToPlayerSelect = () => { };


    #region Initialization

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        if (_displayType == SOLBEZODisplayType.Primary)
            _doubletonPrimary = this;
        else
            _doubletonSecondary = this;

        if (_screenFlowState.screenFlowStateMachine.productCategory == SOLBEZOProductCategory.VideoStreamReceiver)
        {
            menuButton.gameObject.SetActive(false);
        }

        InitializeResultsScreen();
    }

    public override void ExitScreen()
    {

        // Removing a handler that was never added does nothing, so these run whether or not the
        // fill or reward chain started.
        _stickerRewardProgressBar.OnFillAnimationComplete -= HandleFillAnimationComplete;
        _stickerRewardProgressBar.OnRewardAnimationComplete -= HandleRewardAnimationComplete;

        // No reward cluster is spawned when the tier or its prefab was missing.
        if (_currentRewardCluster != null)
            _currentRewardCluster.OnRewardButtonPressed -= HandleRewardSelected;

        if (_displayType == SOLBEZODisplayType.Primary)
            _doubletonPrimary = null;
        else
            _doubletonSecondary = null;

        base.ExitScreen();
    }

    protected void InitializeResultsScreen()
    {
        _currentPlayerData = PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode);

        // Set points text to current player score
        _pointsText.text = _currentPlayerData.roundScore.ToString(_pointsTextFormatting);

        // A null tier or a tier without a cluster prefab logs an error, and no cluster or progress
        // bar is set up.
        _currentRewardTier = StickerRewardManager.Singleton().GetStickerRewardTier(_currentPlayerData.rewardTierIndex);

        SetRewardPromptText();

        if (_currentRewardTier != null)
        {
            if (_currentRewardTier.rewardClusterPrefab != null)
            {
                SpawnCurrentRewardCluster();

                _stickerRewardProgressBar.Init(_currentPlayerData, _currentRewardTier);
                _stickerRewardProgressBar.SetDisplayType(_displayType);
                // Only the Input role starts the fill, and with it the whole reward chain.
                if (_screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input)
                    CountPointsForNextReward();
            }
            else
                Debug.LogError("No StickerRewardCluster prefab found in current RewardTier.");
        }
        else
        {
            Debug.LogError("No reward tier found at index " + _currentPlayerData.rewardTierIndex);
        }
    }
    

    #endregion

    #region Animation Events

    protected void SetRewardPromptText()
    {
        if (_rewardMomentPromptText != null && _currentRewardTier != null)
            _rewardMomentPromptText.text = _currentRewardTier.rewardCallToAction;
    }

    protected void SpawnCurrentRewardCluster()
    {
        _currentRewardCluster = Instantiate(_currentRewardTier.rewardClusterPrefab);
        _currentRewardCluster.rectTransform.SetParent(_rewardAnchor, false);
        _currentRewardCluster.Init(_currentPlayerData, _currentRewardTier);
    }

    protected void HandleFillAnimationComplete()
    {
        _stickerRewardProgressBar.OnFillAnimationComplete -= HandleFillAnimationComplete;
        
        // Example: tierScore 120 against a threshold of 100 plays the reward; tierScore 40 leaves
        // the screen through one of the two events.
        if (_currentPlayerData.tierScore >= _currentRewardTier.scoreThreshold)
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPlayProgressBarRewardAnimation();
            _stickerRewardProgressBar.PlayRewardAnimation();
            _stickerRewardProgressBar.OnRewardAnimationComplete += HandleRewardAnimationComplete;
        }
        else
        {
            if (_stickerAcquired)
                OnGoToStickerPlacement();
            else
                OnGoToPlayerSelect();
        }
    }

    protected void HandleRewardAnimationComplete()
    {
        _stickerRewardProgressBar.OnRewardAnimationComplete -= HandleRewardAnimationComplete;
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPlayGetRewardAnimation();
        _animator.SetTrigger("GetReward");
    }

    public void RevealStickers()
    {
        // The handler comes off again on the first press, so only one pick counts per reveal.
        _currentRewardCluster.OnRewardButtonPressed += HandleRewardSelected;

        _currentRewardCluster.RandomlySelectStickerRewards();

        // Sends the chosen IDs and the list ID so the other display can show the same art in
        // ReceiveRevealStickersOverNetwork.
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallRevealStickerRewards(_currentRewardCluster.GetStickerRewardIDs(), _currentRewardTier.rewardListID);

        _currentRewardCluster.EnableRewardButtons();
    }

    protected void HandleRewardSelected(int stickerID, int selectedButtonIndex)
    {
        _currentRewardCluster.OnRewardButtonPressed -= HandleRewardSelected;

        _currentRewardCluster.OutroRewardButtons();
        _currentPlayerData.AcquireSticker(stickerID);
        _currentPlayerData.NextRewardTier();
        // The tier is fetched again after NextRewardTier, so ResetRewardObjects and the prompt
        // text use the next tier.
        _currentRewardTier = StickerRewardManager.Singleton().GetStickerRewardTier(_currentPlayerData.rewardTierIndex);
        _stickerAcquired = true;

        // Sends the new tier index so that the receiver sets it directly and does not advance the
        // tier itself.
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallRewardSelected(selectedButtonIndex, stickerID, _currentPlayerData.rewardTierIndex);

        _animator.SetTrigger("ShowNextReward");
    }

    /// <summary>
    /// Relies on _currentRewardTier having already been advanced by HandleRewardSelected or
    /// ReceiveRewardSelectedOverNetwork.
    /// </summary>
    public void ResetRewardObjects()
    {
        // Cleanup old results screen - Destroy RewardCluster and reset Progress Bar
        Destroy(_currentRewardCluster.gameObject);

        _stickerRewardProgressBar.Reset(_currentRewardTier);

        // Place new RewardCluster
        SpawnCurrentRewardCluster();

        SetRewardPromptText();
    }

    public void CountPointsForNextReward()
    {
        _stickerRewardProgressBar.OnFillAnimationComplete += HandleFillAnimationComplete;
        _stickerRewardProgressBar.GenerateAndPlayProgressFillAnimation();
    }

    public void ReceiveProgressBarNetworkUpdate(int roundScore, int tierScore, float incrementTime)
    {
        _stickerRewardProgressBar.ReceiveProgressBarNetworkUpdate(roundScore, tierScore, incrementTime);
    }

    public void ReceivePlayRewardAnimationOverNetwork()
    {
        _stickerRewardProgressBar.PlayRewardAnimation();
    }

    public void ReceiveGetRewardTriggerOverNetwork()
    {
        _animator.SetTrigger("GetReward");
    }

    public void ReceiveRevealStickersOverNetwork(int[] stickerIDs, int rewardListID)
    {
        _currentRewardCluster.SetRewardChoiceArt(stickerIDs);
        _currentRewardCluster.EnableRewardButtons();

        // Do this on either the player or the guesser, whichever one did not do the mark manually
        if (_displayType != SOLBEZODisplayType.Secondary)
            StickerRewardManager.Singleton().MarkStickerIDsAsSeen(stickerIDs, rewardListID);

    }

    public void ReceiveRewardSelectedOverNetwork(int selectedButtonIndex, int selectedStickerID, int newRewardTierIndex)
    {
        // Set the corresponding button to correct art
        // Deactivate both buttons
        _currentRewardCluster.SetSelectedStickerButton(selectedButtonIndex);
        _currentRewardCluster.OutroRewardButtons();

        // If this instance has independent player data (anything but secondary), update its Player Data with the new sticker
        if (_displayType != SOLBEZODisplayType.Secondary)
        {
            _currentPlayerData.AcquireSticker(selectedStickerID);
            // The receiver sets the tier score to 0 and copies the sender's tier index rather than
            // calling NextRewardTier.
            _currentPlayerData.SetTierScore(0);
            _currentPlayerData.SetRewardTierIndex(newRewardTierIndex);
        }

        // For a Secondary instance this reads its own player data, which this call left unchanged.
        _currentRewardTier = StickerRewardManager.Singleton().GetStickerRewardTier(_currentPlayerData.rewardTierIndex);

        _animator.SetTrigger("ShowNextReward");
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Set in EnterScreen and cleared in ExitScreen according to _displayType, and read by
    /// Doubleton.
    /// </summary>
    private static UIResultsScreen _doubletonPrimary;
    private static UIResultsScreen _doubletonSecondary;

    public static UIResultsScreen Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }

    #endregion
}
