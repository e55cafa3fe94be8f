/*
 * Reconnecting popup for the online room flow. It registers itself as GCNPUNManager's connection
 * popup while shown and cancels the lobby session when closed. The base slide and colour
 * transitions are overridden with empty methods, so the base availability handling only updates
 * its flag. The view instead has five exclusive states, each set by a Snap method that turns
 * element groups on or off; each Animate method just calls its matching Snap.
 */
using HelperAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIReconnectingPopupPUN : UIReconnectingPopup
{
    [Header("References")]
    [SerializeField] protected TextMeshProUGUI _codeDisplayText;

    [SerializeField] protected RectTransform _codeDisplayContainer;

    [SerializeField] protected RectTransform _mainMenuButtonSmallTransform;

    [SerializeField] protected Button _mainMenuButtonLarge;

    [SerializeField] protected RectTransform _connectingToServicesText;
    [SerializeField] protected RectTransform _rejoiningRoomText;

    [SerializeField] protected RectTransform _connectingElements;
    [SerializeField] protected RectTransform _waitingForPlayerElements;
    [SerializeField] protected RectTransform _roomCodeExpiredElements;
    [SerializeField] protected RectTransform _roomFullElements;

    [SerializeField] protected RectTransform _gameWillResumeText;

    protected bool _reconnectSuccessful;

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        _reconnectSuccessful = false;

        // Set back to null in ExitScreen, after the base exit has run.
        GCNPUNManager.Singleton().ConnectionPopup = this;

        // The large main-menu button follows the same close path: it cancels the lobby, then
        // closes.
        _mainMenuButtonLarge.onClick.AddListener(HandleCloseButtonPressed);
    }

    public override void ExitScreen()
    {
        base.ExitScreen();

        GCNPUNManager.Singleton().ConnectionPopup = null;

        _mainMenuButtonLarge.onClick.RemoveListener(HandleCloseButtonPressed);
    }

    public void SetCodeDisplayText(string roomCode)
    {
        _codeDisplayText.text = roomCode;
    }

    protected override void HandleCloseButtonPressed()
    {
        // The lobby session is cancelled before the base close handling runs.
        SOLBEZO.CancelLobbySession();
        base.HandleCloseButtonPressed();
    }

    /// <summary>
    /// These empty overrides stop the base class from moving bodies or recolouring the header for
    /// this popup.
    /// </summary>
    protected override void SnapToReconnection()
    {
        
    }

    protected override void SnapToDisabled()
    {
        
    }

    protected override void TweenToReconnection()
    {
        
    }

    protected override void TweenToDisabled()
    {
        
    }

    [ExposeMethodInEditor]
    public void SnapToConnectingToServicesState()
    {
        _gameWillResumeText.gameObject.SetActive(true);

        _codeDisplayContainer.gameObject.SetActive(true);

        _mainMenuButtonSmallTransform.gameObject.SetActive(true);

        _connectingElements.gameObject.SetActive(true);
        _waitingForPlayerElements.gameObject.SetActive(false);
        _roomCodeExpiredElements.gameObject.SetActive(false);
        _roomFullElements.gameObject.SetActive(false);

        _connectingToServicesText.gameObject.SetActive(true);
        _rejoiningRoomText.gameObject.SetActive(false);
    }

    [ExposeMethodInEditor]
    public void SnapToRejoiningRoomState()
    {
        _gameWillResumeText.gameObject.SetActive(true);

        _codeDisplayContainer.gameObject.SetActive(true);

        _mainMenuButtonSmallTransform.gameObject.SetActive(true);

        _connectingElements.gameObject.SetActive(true);
        _waitingForPlayerElements.gameObject.SetActive(false);
        _roomCodeExpiredElements.gameObject.SetActive(false);
        _roomFullElements.gameObject.SetActive(false);

        _connectingToServicesText.gameObject.SetActive(false);
        _rejoiningRoomText.gameObject.SetActive(true);
    }

    [ExposeMethodInEditor]
    public void SnapToInRoomState()
    {
        _gameWillResumeText.gameObject.SetActive(true);

        _codeDisplayContainer.gameObject.SetActive(true);

        _mainMenuButtonSmallTransform.gameObject.SetActive(true);

        _connectingElements.gameObject.SetActive(false);
        _waitingForPlayerElements.gameObject.SetActive(true);
        _roomCodeExpiredElements.gameObject.SetActive(false);
        _roomFullElements.gameObject.SetActive(false);
    }

    [ExposeMethodInEditor]
    public void SnapToRoomCodeExpiredState()
    {
        _gameWillResumeText.gameObject.SetActive(true);

        _codeDisplayContainer.gameObject.SetActive(true);

        _mainMenuButtonSmallTransform.gameObject.SetActive(true);

        _connectingElements.gameObject.SetActive(false);
        _waitingForPlayerElements.gameObject.SetActive(false);
        _roomCodeExpiredElements.gameObject.SetActive(true);
        _roomFullElements.gameObject.SetActive(false);
    }

    [ExposeMethodInEditor]
    public void SnapToRoomFullState()
    {
        _gameWillResumeText.gameObject.SetActive(false);

        _codeDisplayContainer.gameObject.SetActive(false);

        _mainMenuButtonSmallTransform.gameObject.SetActive(false);

        _connectingElements.gameObject.SetActive(false);
        _waitingForPlayerElements.gameObject.SetActive(false);
        _roomCodeExpiredElements.gameObject.SetActive(false);
        _roomFullElements.gameObject.SetActive(true);
    }

    [ExposeMethodInEditor]
    public void AnimateToConnectingToServicesState()
    {
        SnapToConnectingToServicesState();
    }

    [ExposeMethodInEditor]
    public void AnimateToRejoiningRoomState()
    {
        SnapToRejoiningRoomState();
    }

    [ExposeMethodInEditor]
    public void AnimateToInRoomState()
    {
        SnapToInRoomState();
    }

    [ExposeMethodInEditor]
    public void AnimateToRoomCodeExpiredState()
    {
        SnapToRoomCodeExpiredState();
    }

    [ExposeMethodInEditor]
    public void AnimateToRoomFullState()
    {
        SnapToRoomFullState();
    }
}
