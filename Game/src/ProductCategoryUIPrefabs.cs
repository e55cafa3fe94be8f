/*
 * Holds prefab references for the screens and popups of a product category and returns one by
 * type. The public fields are serialized for the inspector, but GetUIScreenPrefab searches only
 * the hidden _screenPrefabs list, so a prefab is found only if that list contains it. The search
 * makes two passes over the list. The first looks for an entry whose runtime type is exactly T,
 * and the second for one whose type derives from T. The first hit is cast to T and returned; if
 * neither pass matches, the result is null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductCategoryUIPrefabs
{
  /// <summary>
  /// Each public field is a prefab reference set in the inspector; code in this class does not read
  /// these fields.
  /// </summary>
  public UIConnectionScreen connectionScreenPrefab;
  public UIConnectionHelpPopup connectionHelpPopup;
  public UIIOSConnectingHelpPopup iOSConnectingHelpPopup;
  public UIAppleTV4ConnectingHelpPopup appleTV4ConnectingHelpPopup;
  public UIChromecastConnectingHelpPopup chromecastConnectingHelpPopup;
  public UIAirplayConnectingHelpPopup airplayConnectingHelpPopup;
  public UIMacConnectingHelpPopup macConnectingHelpPopup;
  public UIAirplayDisconnectPopup airplayDisconnectPopup;
  public UIBluetoothHelpInfoPopup bluetoothHelpInfoPopup;
  public UIAirplayHowToPopup airplayHowToPopupPrefab;
  public UIConnectionFeedbackPopup connectionFeedbackPopupPrefab;
  public UIConnectionFailedPopup connectionFailedPopupPrefab;
  public UIReconstructionFeedbackPopup reconstructionFeedbackPopupPrefab;
  public UIMismatchedAppVersionPopup mismatchedAppVersionPopupPrefab;
  public UIOutdatedConnectionTypeWarningPopup outdatedConnectionTypeWarningPopupPrefab;
  public UIPackSelectScreen packSelectScreenPrefab;
  public UIPackInfoPopup packInfoPopupPrefab;
  public UIPurchasePopup purchasePopupPrefab;
  public UIOtherDeviceInPurchasePopup otherDeviceInPurchasePopupPrefab;
  public UINewDeviceDiscoveryPopup newDeviceDiscoveryPopupPrefab;
  public UITyperPlayerSelectScreen typerPlayerSelectScreenPrefab;
  public UIGuesserPlayerSelectScreen guesserPlayerSelectScreenPrefab;
  public UIPlayerSelectFeedbackScreen playerSelectFeedbackScreenPrefab;
  public UIGuesserGameplayScreen guesserGameplayScreenPrefab;
  public UITyperGameplayScreen typerGameplayScreenPrefab;
  public UIResultsScreen resultsScreenPrefab;
  public UIStickerPlacementScreen stickerPlacementScreenPrefab;
  public UIPauseMenuPopup pauseMenuPopupPrefab;
  public UIOtherDeviceInPausePopup otherDeviceInPausePopupPrefab;
  public UIPauseMenuDataPopup pauseMenuDataPopupPrefab;
  public UIPauseMenuInfoPopup pauseMenuInfoPopupPrefab;
  public UIVideoPlayerPopup videoPlayerPopupPrefab;
  public UIVideoPlayerFeedbackPopup videoPlayerFeedbackPopupPrefab;
  public UIAlertPopup alertPopupPrefab;
  public UINativeMobileAlertPopup nativeMobileAlertPopup;
  public UIOtherDeviceInNativeDialoguePopup otherDeviceInNativeDialoguePopup;
  public UIMaxPlayersPopup maxPlayersPopupPrefab;
  public UICreditsPopup creditsPopupPrefab;
  public UILegalPopup legalPopupPrefab;
  public UILegalTermsOfServicePopup legalTermsOfServicePopupPrefab;
  public UILegalPrivacyPolicyPopup legalPrivacyPolicyPopupPrefab;
  public UIEntryChooserPopup entryChooserPopupPrefab;
  public UIDebugMenuPopup debugMenuPopupPrefab;
  public UIIAPDebugMenuPopup iapDebugMenuPopupPrefab;
  public UIReconnectingPopupWifiBluetooth reconnectingPopupWifiBluetoothPrefab;
  public UIReconnectingPopupChromecast reconnectingChromecastPrefab;
  public UIReconnectingPopupAirplay reconnectingPopupAirplayPrefab;
  public UIReconnectingPopupPUN reconnectingPopupPUNPrefab;
  public UIFeedbackRequestPopup feedbackRequestPopupPrefab;
  public UIModeSplashScreen modeSplashScreenPrefab;

  public UIPushNotificationRequestPopup_NewPacks pushNotificationRequest_newPacks;
  public UIPushNotificationFailurePopup_NewPacks pushNotificationFailure_newPacks;
  public UIChooseModePopup chooseModePopupPrefab;
  public UITyperTeamSetupScreen typerTeamSetupScreenPrefab;
  public UIGuesserTeamSetupScreen guesserTeamSetupScreenPrefab;
  public UIPassPhoneScreen passPhoneScreenPrefab;
  public UIRoundOverScreen roundOverScreenPrefab;
  public UIWatchOtherScreenScreen watchOtherScreenScreenPrefab;
  public UIPlayAgainScreen playAgainScreenPrefab;

  public UIPassPurchaseSuccessfulGuesser passPurchaseSuccessfulGuesserPrefab;
  public UIPassPurchaseSuccessfulTyper passPurchaseSuccessfulTyperPrefab;
  public UIUnlockedPackSelectPopup unlockedPackSelectPopupPrefab;
  public UIPassExpirationPopup passExpirationPopupPrefab;
  public UIIAPFailurePopup iapFailurePopupPrefab;
  public UINoInternetPopup noInternetPopupPrefab;
  public UINetworkErrorPopup networkErrorPopupPrefab;
  public UIMailingListSignupPopup mailingListSignupPopupPrefab;
  public UIVersusChallengeWonPopup versusChallengeWonPopupPrefab;
  public UIVersusChallengeAcceptedPopup versusChallengeAcceptedPopupPrefab;
  public UICameraPermissionPopup cameraPermissionPopupPrefab;
  public UICameraPermissionFixPopup cameraPermissionFixPopupPrefab;

  public UIPackShowcaseScreen packShowcaseScreenPrefab;

  public UIPackCodeUnlockPopup packCodeUnlockPopupPrefab;

  /// <summary>
  /// Serialized but hidden in the inspector, and starts empty; nothing in this class adds to it, so
  /// it must be filled before any lookup can succeed.
  /// </summary>
  [HideInInspector] [SerializeField] protected List<UIScreen> _screenPrefabs = new List<UIScreen>();

  /// <summary>
  /// When several entries qualify in the same pass, the lowest index wins.
  /// </summary>
  public T GetUIScreenPrefab<T>() where T : UIScreen
  {
    // Exact-type pass: GetType() gives the prefab component's runtime type, so a derived screen
    // does not satisfy this check even though it is assignable to T.
    for (int i = 0; i < _screenPrefabs.Count; i++)
    {
      if (_screenPrefabs[i].GetType() == typeof(T))
      {
        return _screenPrefabs[i] as T;
      }
    }

    // Subclass pass, reached only when no exact match exists. For example, with a subclass of
    // UIAlertPopup at index 0 and UIAlertPopup itself at index 1, asking for UIAlertPopup returns
    // index 1 from the first pass; without index 1, this pass returns index 0.
    for (int i = 0; i < _screenPrefabs.Count; i++)
    {
      // IsSubclassOf is false when the two types are equal, so this pass adds only strictly
      // derived classes.
      if (_screenPrefabs[i].GetType().IsSubclassOf(typeof(T)))
      {
        return _screenPrefabs[i] as T;
      }
    }

    // Null means neither pass matched, and callers must handle the missing screen.
    return null;
  }
}
