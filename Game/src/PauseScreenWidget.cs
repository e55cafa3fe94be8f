/*
 * Abstract base for pause-menu widgets, deciding whether each widget is usable on the screen the
 * pause menu covers. Two serialized lists are read in parallel: an entry in _fieldNameList is
 * matched against the screen name, and the Availability at the same index applies. Initialize
 * stores the pause menu and its state machine, then runs this lookup. The result is kept in
 * _available, and a widget that should not appear is hidden through the virtual SetUnavailable.
 * Subclasses call the base Initialize first and then refine _available and the visuals.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using System;
using TMPro;
using System.Collections.ObjectModel;

public abstract class PauseScreenWidget : RectTransformBehaviour
{
    /// <summary>
    /// GREYED leaves the widget visible but unavailable. NOT_SET and UNAVAILABLE both hide it
    /// through SetUnavailable. The remaining values depend on the network, the device role or the
    /// connection type.
    /// </summary>
    public enum Availability
    {
        NOT_SET,
        AVAILABLE,
        UNAVAILABLE,
        GREYED,
        GREYED_FIRST_ROUND,
        AVAILABLE_ONLINE,
        AVAILABLE_OFFLINE,
        UNAVAILABLE_GUESSER,
        UNAVAILABLE_CHROMECAST
    }

    /// <summary>
    /// Indexes must line up with _availabilitiesList; an entry without a partner at the same index
    /// cannot be read.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected List<string> _fieldNameList = new List<string>();

    [SerializeField]
    [HideInInspector]
    protected List<Availability> _availabilitiesList = new List<Availability>();

    protected UIPauseMenuPopup _pauseMenu;
    protected ScreenFlowStateMachine _stateMachine;

    /// <summary>
    /// False until SetWidgetStateBasedOnAvailability runs, and read by subclasses after the base
    /// Initialize returns.
    /// </summary>
    protected bool _available = false;

    #region Properties
    public ReadOnlyCollection<string> fieldNameList { get => _fieldNameList.AsReadOnly(); }
    public ReadOnlyCollection<Availability> availabilitiesList { get => _availabilitiesList.AsReadOnly(); }
    #endregion // Properties

    #region Initialization
    public virtual void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
    {
        _displayType = displayType; // Set in order to access the correct Doubleton instance
        _pauseMenu = pauseMenu;
        // This must be set before the lookup below, which uses the pause menu, and before any
        // subclass handler uses _stateMachine.
        _stateMachine = _pauseMenu.pauseMenuBaseScreenFlowState.screenFlowStateMachine;
        SetWidgetStateBasedOnAvailability();
    }
    #endregion // Initialization

    protected bool SetWidgetStateBasedOnAvailability()
    {
        // The string form of the screen beneath the pause menu is turned into a camel-case key;
        // for example "ScreenFlowStatePackSelect" becomes "PackSelect" and then "packSelect".
        string currentStateString = _pauseMenu.pauseMenuBaseScreenFlowState.stateBeneathPauseScreen.ToString();
        currentStateString = currentStateString.Substring(15); // Remove preceding "ScreenFlowState"
        currentStateString = char.ToLowerInvariant(currentStateString[0]) + currentStateString.Substring(1);

        // A substring match is used, and the first entry containing the key wins, so list order
        // matters when one name contains another.
        int index = _fieldNameList.FindIndex((s) => s.Contains(currentStateString));

        Availability availability = Availability.NOT_SET;
        // When no entry matches, availability stays NOT_SET and the default case below hides the
        // widget.
        if (index != -1)
        {
            availability = _availabilitiesList[index];
        }
        else
        {
            Debug.LogError("Error! Pause Menu shouldn't be available from this scene, but a pause button widget is being initiated!");
            _available = false;
        }

        switch (availability)
        {
            case Availability.AVAILABLE:
                _available = true;
                break;
            case Availability.GREYED:
                _available = false;
                break;
            // Offline this hides the widget entirely. When networked it is greyed for a fresh
            // group and available otherwise.
            case Availability.GREYED_FIRST_ROUND:
                if (!SOLBEZO.IsNetworkLayerActive())
                {
                    SetUnavailable();
                    _available = false;
                }
                else if (PlayerDataManager.Singleton().IsFreshGroup())
                {
                    _available = false;
                }
                else
                {
                    _available = true;
                }
                break;
            case Availability.AVAILABLE_OFFLINE:
                if (!SOLBEZO.IsNetworkLayerActive())
                {
                    _available = true;
                }
                else
                {
                    SetUnavailable();
                    _available = false;
                }
                break;
            case Availability.AVAILABLE_ONLINE:
                if (SOLBEZO.IsNetworkLayerActive())
                {
                    _available = true;
                }
                else
                {
                    SetUnavailable();
                    _available = false;
                }
                break;
            // The check uses the primary state machine's role, not this widget's own display type.
            case Availability.UNAVAILABLE_GUESSER:
                if (ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Display)
                {
                    SetUnavailable();
                    _available = false;
                }
                else
                {
                    _available = true;
                }
                break;
            case Availability.UNAVAILABLE_CHROMECAST:
                if (SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.Cast)
                {
                    SetUnavailable();
                    _available = false;
                }
                else
                {
                    _available = true;
                }
                break;
            case Availability.UNAVAILABLE:
            default:
                SetUnavailable();
                _available = false;
                break;
        }

        return _available;
    }

    /// <summary>
    /// By default the whole object is deactivated; subclasses may override this to hide only part
    /// of it.
    /// </summary>
    protected virtual void SetUnavailable()
    {
        gameObject.SetActive(false);
    }
}
