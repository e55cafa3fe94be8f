/*
 * Groups a fixed, serialized set of reward buttons for one player's reward tier. Init subscribes
 * the cluster to every button. A press records the selected button and forwards the sticker ID
 * together with the button's index in the list. The choices are either drawn from the manager's
 * cache for the tier, or applied from an ID array, which lets another display mirror the same
 * choices. Outro then disables every button and animates the selected one differently from the
 * rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StickerRewardCluster : RectTransformBehaviour {

    [Header("References")]
    [SerializeField]
    protected List<StickerRewardButton> _stickerRewardOptions = new List<StickerRewardButton>();

    public System.Action<int, int> OnRewardButtonPressed = (int a, int b) => { };

    protected PlayerData _playerData;
    protected StickerRewardTier _rewardTier;

    protected StickerRewardButton _selectedStickerRewardButton;

    public void Init(PlayerData playerData, StickerRewardTier stickerRewardTier) {
        _playerData = playerData;
        _rewardTier = stickerRewardTier;

        for (int i = 0; i < _stickerRewardOptions.Count; i++) {
            // Handlers are removed in OnDestroy.
            _stickerRewardOptions[i].OnButtonPressed += HandleRewardButtonPressed;

        }
    }

    protected virtual void OnDestroy() {
        for (int i = 0; i < _stickerRewardOptions.Count; i++) {
            _stickerRewardOptions[i].OnButtonPressed -= HandleRewardButtonPressed;
        }
    }

    public int GetNumberOfRewardChoices() {
        return _stickerRewardOptions.Count;
    }

    public void RandomlySelectStickerRewards() {
        for (int i = 0; i < _stickerRewardOptions.Count; i++) {

            // Each button draws its own sticker from the tier's reward list cache, and the caches
            // are saved once after the loop.
            _stickerRewardOptions[i].SetStickerRewardChoice(StickerRewardManager.Singleton().GetStickerRewardFromCache(_rewardTier.rewardListID));

        }

        StickerRewardManager.Singleton().SaveCaches();
    }

    public void SetRewardChoiceArt(int[] stickerIDs) {
        // The array is applied by position, so it must not be longer than the button list. Extra
        // buttons keep their previous sticker.
        for (int i = 0; i < stickerIDs.Length; i++) {
            _stickerRewardOptions[i].SetStickerRewardChoice(stickerIDs[i]);
        }
    }

    //LEAVE THESE FOUR FUNCTIONS AS THEY ARE. IN MP WE NEED TO BE ABLE TO TURN THESE BUTTONS OFF/ON FROM OTHER CLASSES
    public void EnableRewardButtons() {
        for (int i = 0; i < _stickerRewardOptions.Count; i++) {
            _stickerRewardOptions[i].SetButtonEnabled(true);
        }
    }

    public void DisableRewardButtons() {
        for (int i = 0; i < _stickerRewardOptions.Count; i++) {
            _stickerRewardOptions[i].SetButtonEnabled(false);
        }
    }

    public void OutroRewardButtons() {
        for (int i = 0; i < _stickerRewardOptions.Count; i++) {
            _stickerRewardOptions[i].SetButtonEnabled(false);
            // Only the button recorded as selected plays RewardSelected; if none was recorded,
            // every button plays Outro.
            _stickerRewardOptions[i].OutroButton(_stickerRewardOptions[i] == _selectedStickerRewardButton);
        }
    }

    public void HandleRewardButtonPressed(int stickerID, StickerRewardButton selectedButton) {
        _selectedStickerRewardButton = selectedButton;
        // The index lets a receiver pick the same button through SetSelectedStickerButton.
        OnRewardButtonPressed(stickerID, _stickerRewardOptions.IndexOf(selectedButton));
    }

    public void SetSelectedStickerButton(int index) {
        _selectedStickerRewardButton = _stickerRewardOptions[index];
    }

    public int[] GetStickerRewardIDs() {
        int[] IDs = new int[_stickerRewardOptions.Count];
        for (int i = 0; i < IDs.Length; i++) {
            // Unassigned buttons report -1. The output lines up with SetRewardChoiceArt's input.
            IDs[i] = _stickerRewardOptions[i].stickerID;
        }
        return IDs;
    }
}
