/*
 * A sliding popup announcing packs unlocked by a pass, which low-pass filters the music while it
 * is up. EnterScreen and EnableScreen turn the filter on and ExitScreen turns it off. Only
 * display-role devices schedule the entry sound. SetupVisuals reads the last active product once
 * and uses it for every lookup: the body text, the owner name, the pass image, the owner device
 * icon, then one small pack art per VIP pack ID.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIUnlockedPackSelectPopup : UISlidingPopup
{
    [Header("References")]
    [SerializeField] protected TextMeshProUGUI _bodyText = null;
    [SerializeField] protected TextMeshProUGUI _passOwnerDeviceNameText = null;
    [SerializeField] protected Image _passImage = null;
    [SerializeField] protected DeviceIcon _deviceIcon = null;

    [Header("Settings")]
    [SerializeField] protected float _enterPopupSfxDelay = 0;
    [SerializeField] protected string _passOwnerReplacementText = null;
    [SerializeField] protected string _passTypeReplacementText = null;
    [SerializeField] protected string _premiumPurchaseAlternateText = null;
    [SerializeField] protected List<Image> _unlockedPackArts = new List<Image>();

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        AudioManager.Singleton().music.EnableLowPassFilter();

        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Display)
        {
            // The sound plays after _enterPopupSfxDelay, and only on display-role devices.
            DOTweenInvoke(PlaySfx, _enterPopupSfxDelay);
        }

        SetupVisuals();
    }

    public override void EnableScreen()
    {
        base.EnableScreen();

        // Also re-enabled here, so the filter comes back each time the screen is enabled again.
        AudioManager.Singleton().music.EnableLowPassFilter();
    }

    public override void ExitScreen()
    {
        base.ExitScreen();

        // Turned off after the base exit has run.
        AudioManager.Singleton().music.DisableLowPassFilter();
    }

    protected void PlaySfx()
    {
        AudioManager.Singleton().nonGameplay.AllPacksUnlockedPopup();
    }

    protected void SetupVisuals()
    {
        IAPActiveProduct activeLastProduct = PassManager.Singleton().GetLastActiveProduct();
        PassType activePassType = PassManager.Singleton().GetActivePassType(activeLastProduct);

        if (PassManager.IsPremiumPass(activePassType))
        {
            // Premium passes use a fixed alternate body with no placeholders, and further down
            // they hide the pass image.
            _bodyText.text = _premiumPurchaseAlternateText;
        }
        else
        {
            // The placeholders are replaced inside the authored text, the owner first and then the
            // pass type. The flag arguments differ from the call below, which fills the separate
            // owner-name label.
            _bodyText.text = _bodyText.text.Replace(_passOwnerReplacementText, PassManager.Singleton().GetActivePassOwnerDeviceName(_displayType, true, activeLastProduct, true));
            _bodyText.text = _bodyText.text.Replace(_passTypeReplacementText, PassManager.GetPassTypeString(activePassType));
        }

        _passOwnerDeviceNameText.text = PassManager.Singleton().GetActivePassOwnerDeviceName(_displayType, false, activeLastProduct, false);

        if (PassManager.IsPremiumPass(activePassType))
        {
            _passImage.gameObject.SetActive(false);
        }
        else
        {
            _passImage.sprite = MainController.Singleton().passConfig.GetSpriteForPassType(activePassType);
        }

        // The device icon is set up from the same last active product used for the text.
        PassManager.Singleton().SetupPassOwnerDeviceIcon(_deviceIcon, activeLastProduct);

        List<int> vipPackIDs = PackAvailabilityManager.Singleton().GetVipPackIDs();

        for (int i = 0; i < _unlockedPackArts.Count; i++)
        {
            // Stops at the shorter list: with 5 art slots and 3 VIP IDs, slots 0 to 2 are filled
            // and slots 3 and 4 keep their existing sprites.
            if (i >= vipPackIDs.Count)
            {
                break;
            }

            // The i-th VIP ID is looked up in the pack database, and its small art goes into the
            // i-th slot.
            _unlockedPackArts[i].sprite = TriviaPackDatabase.Singleton().GetTriviaPackWithID(vipPackIDs[i]).packArtSmall;
        }
    }
}
