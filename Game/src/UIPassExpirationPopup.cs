/*
 * Popup shown when a pass expires. Entering or re-enabling it turns on the music low-pass filter
 * and exiting turns it off; only the Display device role plays the sound after a delay. Its art
 * slots are filled in order with the small art of the VIP packs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class UIPassExpirationPopup : UISlidingPopup
{
    [Header("Settings")] 
    [SerializeField] protected float _enterPopupSfxDelay;
    [Header("References")] 
    [SerializeField] protected List<Image> _unlockedPackArts = new List<Image>();

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);
        AudioManager.Singleton().music.EnableLowPassFilter();

        // Only the device in the Display role plays the sound, after _enterPopupSfxDelay.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Display)
        {
            DOTweenInvoke(PlaySfx, _enterPopupSfxDelay);
        }
        
        SetupVisuals();
    }

    public override void EnableScreen()
    {
        base.EnableScreen();
        AudioManager.Singleton().music.EnableLowPassFilter();
    }

    public override void ExitScreen()
    {
        base.ExitScreen();
        AudioManager.Singleton().music.DisableLowPassFilter();
    }

    protected void PlaySfx()
    {
        AudioManager.Singleton().nonGameplay.ConnectionFailed();
    }

    /// <summary>
    /// Each element represents where the artwork for the Nth unlocked pack goes.
    /// </summary>
    protected void SetupVisuals()
    {
        List<int> vipPackIDs = PackAvailabilityManager.Singleton().GetVipPackIDs();
        for (int i = 0; i < _unlockedPackArts.Count; i++)
        {
            // With fewer VIP packs than slots, the remaining slots keep their current sprite; e.g.
            // 2 IDs and 4 slots fill slots 0 and 1.
            if (i >= vipPackIDs.Count)
                break;
            _unlockedPackArts[i].sprite = TriviaPackDatabase.Singleton().GetTriviaPackWithID(vipPackIDs[i]).packArtSmall;
        }
    }
}
