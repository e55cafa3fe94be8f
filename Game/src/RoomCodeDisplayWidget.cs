/*
 * Requests a game lobby and shows its room code, switching between three canvas groups for
 * generating, showing the code and showing an error. Start subscribes to network reachability
 * changes and can call Init; Init subscribes to the SOLBEZO lobby and error events and, when no
 * room is active, starts a lobby request. A created lobby displays its code, while a non-silent
 * error shows the error text and retries after RETRY_ROOM_CODE_RATE seconds. Losing the network
 * clears only _initialized, so regaining it runs Init again.
 */
#region Namespaces
using UnityEngine;
using DG.Tweening;
using TMPro;

#endregion

/// <summary>
/// Class that handles showing a room code on screen
/// </summary>
public class RoomCodeDisplayWidget : RectTransformBehaviour
{
    #region Structs
    #endregion

    #region Constants

    /// <summary>
    /// Seconds between a reported error and the next lobby request.
    /// </summary>
    private const float RETRY_ROOM_CODE_RATE = 3;
    #endregion


    #region Public Properties
    #endregion

    #region Protected Properties
    [Header("References")]
    [SerializeField]
    protected CanvasGroup _generatingCodeCanvasGroup;

    [SerializeField]
    protected CanvasGroup _displayCodeCanvasGroup;

    [SerializeField]
    protected CanvasGroup _errorCanvasGroup;

    [SerializeField]
    protected GameObject _typerCapableObject;

    [SerializeField]
    protected GameObject _notTyperCapableObject;

    [SerializeField]
    protected TextMeshProUGUI _roomCodeText;

    [SerializeField]
    protected TextMeshProUGUI _errorCodeText;

    [SerializeField]
    protected TextMeshProUGUI _errorBodyText;


    [Header("Settings")]

    [SerializeField]
    protected bool _initOnStart;

    [SerializeField]
    protected DOTweenValues _fadeValues;

    /// <summary>
    /// Guards Init against running twice until Deinitialize clears it.
    /// </summary>
    protected bool _initialized;
    /// <summary>
    /// This flag keeps the SOLBEZO events from being subscribed more than once when Init runs again
    /// after Deinitialize.
    /// </summary>
    protected bool _actionsRegistered;
    protected bool _codeGenerated;
    /// <summary>
    /// True from a created lobby until an error or a manual Deinitialize; while it is true Init
    /// does not request another code.
    /// </summary>
    protected bool _roomActive;

    /// <summary>
    /// The group currently faded in, which the next ShowCanvasGroup call fades out.
    /// </summary>
    protected CanvasGroup _currentCanvasGroup;

    protected Sequence _retryCodeGenerationSequence;
    #endregion 

    #region Private Properties
    #endregion



    #region Unity Lifecycle
    // Use this for initialization
    void Start()
    {
        // This subscription is made whatever _initOnStart is, so regaining network calls Init even
        // when it was not run at start.
        MainController.Singleton().internetAccessibilityTimer.NetworkChanged += HandleNetworkChanged;

        if (_initOnStart)
        {
            Init();
        }
    }
    #endregion

    #region Public Methods
    public void Init()
    {
        if (!_initialized)
        {
            if (!_actionsRegistered)
            {
                SOLBEZO.OnNetworkError += HandleNetworkError;
                SOLBEZO.OnConnectionFailed += HandleConnectionFailed;
                SOLBEZO.OnLobbyCreated += HandleRoomCodeGenerated;
                _actionsRegistered = true;
            }

            if (!_roomActive)
            {
                // Exactly one of the two objects is active, chosen by whether SOLBEZO reports
                // typer capability.
                _typerCapableObject.SetActive(SOLBEZO.IsTyperCapable());
                _notTyperCapableObject.SetActive(!SOLBEZO.IsTyperCapable());

                // All groups are zeroed first so a code or error group from an earlier run is not
                // left visible behind the generating group.
                ResetAllCanvasGroups();
                ShowGeneratingCodeObject();

                GenerateRoomCode();
            }

            _initialized = true;
        }
    }
    #endregion

    #region Protected Methods

    protected void ResetAllCanvasGroups()
    {
        _errorCanvasGroup.alpha = _displayCodeCanvasGroup.alpha = _generatingCodeCanvasGroup.alpha = 0;

    }
    protected void ShowGeneratingCodeObject()
    {
        ShowCanvasGroup(_generatingCodeCanvasGroup);
    }

    protected void ShowDisplayCodeObject()
    {
        ShowCanvasGroup(_displayCodeCanvasGroup);
    }

    protected void ShowErrorObject()
    {
        ShowCanvasGroup(_errorCanvasGroup);
    }

    /// <summary>
    /// Cross-fades: the previous group fades out and the new one fades in with the same
    /// _fadeValues, then becomes the current group. On the first call there is no previous group,
    /// so only the fade-in runs.
    /// </summary>
    protected void ShowCanvasGroup(CanvasGroup group)
    {
        if (_currentCanvasGroup != null)
        {
            _currentCanvasGroup.DOFade(0, _fadeValues);
        }

        group.DOFade(1, _fadeValues);
        _currentCanvasGroup = group;
    }

    protected void GenerateRoomCode()
    {
        // A pending retry is cancelled first so it cannot issue a second lobby request on top of
        // this one.
        KillRetryCodeGeneration();

        SOLBEZO.CreateGameLobby(SOLBEZOConnectionType.PUN);
    }

    protected void SetErrorText(string errorCode, string errorBody)
    {
        // For example, an errorCode of "42" is shown as "ERROR #42".
        _errorCodeText.text = $"ERROR #{errorCode}";
        _errorBodyText.text = errorBody;
    }

    protected void HandleNetworkChanged(NetworkReachability reachability)
    {
        // Only NotReachable counts as lost; any other value runs Init, which does nothing while
        // already initialized.
        if (reachability == NetworkReachability.NotReachable)
        {
            Deinitialize(false);
        }
        else
        {
            Init();
        }
    }

    protected void HandleRoomCodeGenerated(string lobbyID, SOLBEZOConnectionType type)
    {
        // The lobby now exists, so a pending retry is no longer wanted.
        KillRetryCodeGeneration();

        _codeGenerated = true;
        _roomActive = true;
        _roomCodeText.SetText(lobbyID);
        ShowDisplayCodeObject();
    }

    protected void HandleConnectionFailed(SOLBEZOConnectionType connectionType, SOLBEZODiscoveredDeviceOption otherDevice, NetworkErrorPreset error)
    {
        RespondToError(error);
    }

    protected void HandleNetworkError(NetworkErrorPreset error)
    {
        RespondToError(error);
    }

    protected void RespondToError(NetworkErrorPreset error)
    {
        // Errors in silent mode change nothing here.
        if (!error.silentMode)
        {
            // Clearing _roomActive lets a later Init request a new code.
            _roomActive = false;
            SetErrorText(error.errorCode.ToString(), error.description);
            ShowErrorObject();
            KillRetryCodeGeneration();

            // For example, an error at time t shows the error group and calls GenerateRoomCode at
            // t + 3 seconds; another non-silent error then schedules the next retry the same way.
            _retryCodeGenerationSequence = DOTween.Sequence().AppendInterval(RETRY_ROOM_CODE_RATE).AppendCallback(() => GenerateRoomCode());
        }
    }
    /// <summary>
    /// Called by the network handler with false, it only clears _initialized and keeps the room and
    /// any retry alive; a manual call, the default, also ends the room, cancels the retry and
    /// cancels the lobby session.
    /// </summary>
    public void Deinitialize(bool triggeredManually = true)
    {
        if (triggeredManually)
        {
            _roomActive = false;
            KillRetryCodeGeneration();
            SOLBEZO.CancelLobbySession();
        }

        _initialized = false;
    }

    /// <summary>
    /// Detaches from the timer and cancels any retry so no callback reaches this destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        KillRetryCodeGeneration();

        MainController.Singleton().internetAccessibilityTimer.NetworkChanged -= HandleNetworkChanged;

        // The SOLBEZO events are unsubscribed only if they were subscribed, which matches the guard in
        // Init.
        if (_actionsRegistered)
        {
            SOLBEZO.OnNetworkError -= HandleNetworkError;
            SOLBEZO.OnConnectionFailed -= HandleConnectionFailed;
            SOLBEZO.OnLobbyCreated -= HandleRoomCodeGenerated;
        }
    }

    /// <summary>
    /// Does nothing when no retry has been scheduled.
    /// </summary>
    private void KillRetryCodeGeneration()
    {
        if (_retryCodeGenerationSequence != null)
        {
            _retryCodeGenerationSequence.Kill();
        }
    }
    #endregion
}
