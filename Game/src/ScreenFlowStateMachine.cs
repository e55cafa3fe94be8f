/*
 * Drives a stack of screen flow states for one display and holds back state changes until a
 * running UI transition is ready. SetState searches down the stack for the nearest state with a
 * transition. If it finds one, it starts that transition and caches the requested state until
 * TryLateSetStateAfterTransition or SenderLateSetStateAfterTransition applies it through
 * DoBaseSetState. Flags set by SetStateFromNetworkCall and SetStateForSelfOnly decide which late
 * path applies the change and whether the network layer is told. A transition interrupted by a
 * newer SetState is bailed and kept until the next transition raises OnReadyToDestroyUI, and then
 * it is destroyed. Each constructor registers the machine as the primary or secondary instance
 * that Doubleton returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenFlowStateMachine : DisplayTypeStateMachine
{
    protected SOLBEZODeviceRole _deviceRole;
    public SOLBEZODeviceRole deviceRole { get { return _deviceRole; } }
    public readonly SOLBEZOProductCategory productCategory;
    public readonly UIManager uiManager;
    /// <summary>
    /// Requested state held while a transition plays; the late set-state methods apply it and then
    /// clear it.
    /// </summary>
    protected ScreenFlowState
        _cachedNextScreenFlowState;
    protected UITransition
        _activeTransition;
    /// <summary>
    /// Set by SetStateFromNetworkCall and cleared by every DoBaseSetState, so a deferred change
    /// still knows in TryLateSetStateAfterTransition that it came from the other device.
    /// </summary>
    protected bool _receivedTransitionOverNetwork;
    /// <summary>
    /// _aboutToSetStateOnlyOnSelf is a one-shot request that the next SetState consumes, copying it
    /// into _settingStateOnlyOnSelf so the late path can still read it after the request flag is
    /// reset.
    /// </summary>
    protected bool
        _aboutToSetStateOnlyOnSelf,
        _settingStateOnlyOnSelf;
    /// <summary>
    /// Holds bailed transitions until the next active transition raises OnReadyToDestroyUI;
    /// HandleActiveTransitionOpenFinished then destroys their game objects and empties the list.
    /// </summary>
    protected List<UITransition> _bailedTransitions = new List<UITransition>();

    /// <summary>
    /// One instance per display type; the most recently constructed machine of each type replaces
    /// the earlier one.
    /// </summary>
    protected static ScreenFlowStateMachine
        _doubletonPrimary,
        _doubletonSecondary;

    public ScreenFlowStateMachine (SOLBEZODisplayType _displayType,
        SOLBEZOProductCategory _productCategory,
        SOLBEZODeviceRole? deviceRoleOverride = null) :
            base (_displayType)
    {
        productCategory = _productCategory;
        if (!deviceRoleOverride.HasValue)
            SetDeviceRoleToDefault();
        else
            this._deviceRole = deviceRoleOverride.Value;

        // Any display type other than Primary registers as the secondary instance.
        if (displayType == SOLBEZODisplayType.Primary)
            _doubletonPrimary = this;
        else
            _doubletonSecondary = this;

        // Assigned after the role is set, so the SetDeviceRole call made during construction finds
        // uiManager still null and skips UpdateCanvasSettings.
        uiManager = new UIManager(displayType);
    }

    public void SetStateFromNetworkCall(State state)
    {
        // The flag stays set until DoBaseSetState runs, so a change deferred by a transition is
        // still marked as received over the network.
        _receivedTransitionOverNetwork = true;
        SetState(state);
    }

    public void SetStateForSelfOnly (State state)
    {
        _aboutToSetStateOnlyOnSelf = true;
        SetState(state);
    }

    public override void SetState(State state)
    {
        // Consumes the one-shot request: a plain SetState that follows a SetStateForSelfOnly call
        // sets _settingStateOnlyOnSelf back to false.
        if (_aboutToSetStateOnlyOnSelf)
            _settingStateOnlyOnSelf = true;
        else
            _settingStateOnlyOnSelf = false;
            
        _aboutToSetStateOnlyOnSelf = false;

        //Find most recent ScreenFlowState in stack that has a transition
        ScreenFlowState transitioningScreen = null;
        bool foundTransition = false;
        // Top-down scan; the first state reporting HasTransition supplies the transition, e.g.
        // with stack [A, B(with transition), C] it picks B.
        for (int i = _stateStack.Count - 1; i >= 0; i--)
        {
            ScreenFlowState screenFlowCurState = _stateStack[i] as ScreenFlowState;
            if (screenFlowCurState.HasTransition())
            {
                transitioningScreen = screenFlowCurState;
                foundTransition = true;

                break; //found closest transition state, stop looking
            }
        }

        // When the stack is empty or no stacked state has a transition, the change is applied at
        // once through DoBaseSetState.
        if (foundTransition)
        {
            // Any older transition still running is bailed first, so only the newest transition
            // calls back into this machine.
            BailActiveTransition();

            _activeTransition = transitioningScreen.StartTransition();

            // When the new transition is ready to destroy UI, the transitions bailed by earlier
            // calls are destroyed.
            _activeTransition.OnReadyToDestroyUI += HandleActiveTransitionOpenFinished;

            // Only the latest requested state is kept; a second SetState during a transition
            // replaces the cached one.
            _cachedNextScreenFlowState = (ScreenFlowState)state;
        }
        else
            DoBaseSetState(state);
    }

    /// <summary>
    /// Only the primary display syncs the role with SOLBEZO. With no backend role set, the role falls
    /// back to the default from config.
    /// </summary>
    protected void DoBaseSetState (State state, bool clearCachedNextScreenFlowState = false)
    {
        // Cleared here so every applied change, immediate or deferred, resets the network flag.
        _receivedTransitionOverNetwork = false;

        //keep device role in sync with backend's if backend tells us to
        if (displayType == SOLBEZODisplayType.Primary)
        {
            if (!SOLBEZO.GetDeviceRole().HasValue) //never message SOLBEZO
                SetDeviceRoleToDefault();
            else if (_deviceRole != SOLBEZO.GetDeviceRole().Value)
                SetDeviceRole(SOLBEZO.GetDeviceRole().Value);
        }

        // The device role and screen orientation are settled before the new state enters.
        base.SetState(state);

        // The deferred paths pass true, so a cached state is applied only once.
        if (clearCachedNextScreenFlowState)
            _cachedNextScreenFlowState = null;
    }

    protected void HandleActiveTransitionOpenFinished ()
    {
        // Only the live transition still has this handler attached; a bailed transition had it
        // removed in BailActiveTransition.
        if (_activeTransition != null)
            _activeTransition.OnReadyToDestroyUI -= HandleActiveTransitionOpenFinished;

        // Destroys only transitions bailed earlier; the active transition is not in this list and
        // is not destroyed here.
        for (int i = 0; i < _bailedTransitions.Count; i++)
            GameObject.Destroy(_bailedTransitions[i].gameObject);

        _bailedTransitions.Clear();
    }

    public void BailActiveTransition ()
    {
        if (_activeTransition != null)
        {
            // The transition is tracked for later destruction first, and its handler is then
            // removed so a bailed transition cannot trigger cleanup of the others.
            _bailedTransitions.Add(_activeTransition);
            _activeTransition.Bail();

            _activeTransition.OnReadyToDestroyUI -= HandleActiveTransitionOpenFinished;

            _activeTransition = null; //forget cached transition
        }
    }

    public void TryLateSetStateAfterTransition()
    {
        bool noConnectionExistsYet = SOLBEZO.GetActiveConnectionType() == SOLBEZOConnectionType.None;

        bool usingSinglePhone = SOLBEZO.HasLocalSecondaryDisplay();

        // When there is no peer to wait for (a local secondary display, no connection yet) or the
        // change was self-only, the cached state is applied and the ending transition starts here.
        // Otherwise only a change received over the network is applied here. A change this device
        // sent while connected waits for SenderLateSetStateAfterTransition.
        if (usingSinglePhone || noConnectionExistsYet || _settingStateOnlyOnSelf)
        {
            DoBaseSetState(_cachedNextScreenFlowState, true);

            _activeTransition = null;

            UIManager.Doubleton(displayType).StartEndingTransition();
        }
        else if (_receivedTransitionOverNetwork)
        {
            // Receipt is acknowledged to the network layer before the state is applied; no ending
            // transition is started on this path.
            SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallStateChangeReceived();
            DoBaseSetState(_cachedNextScreenFlowState, true);

            _activeTransition = null;
        }
    }

    public void SenderLateSetStateAfterTransition()
    {
        // Applies the cached state if one is waiting. The network layer is told to start the
        // ending transition even when nothing was cached.
        if (_cachedNextScreenFlowState != null)
        {         
            DoBaseSetState(_cachedNextScreenFlowState, true);

            UIManager.Doubleton(displayType).StartEndingTransition();

            _activeTransition = null;
        }

        SOLBEZONetworkLayer.Doubleton(displayType).SOLBEZOCallStartEndingTransition();
    }

    protected override void AddState(State state)
    {
        // Each added state gets a back-reference to this machine; a state that is not a
        // ScreenFlowState throws InvalidCastException here.
        ScreenFlowState screenFlowState = (ScreenFlowState)state;
        screenFlowState.screenFlowStateMachine = this;

        base.AddState(state);
    }

    ////////////////////
    //Device Role CODE//
    ////////////////////

    public void SetDeviceRoleToDefault ()
    {
        // A positive inputRoleDominance selects Input; zero or a negative value selects Display.
        if (SOLBEZOConfig.Singleton().GetProductCategoryData(SOLBEZO.productCategory).inputRoleDominance > 0)
            SetDeviceRole(SOLBEZODeviceRole.Input);
        else
            SetDeviceRole(SOLBEZODeviceRole.Display);
    }

    public void SetDeviceRole (SOLBEZODeviceRole newDeviceRole)
    {
        // The role is stored first, so the orientation check and UpdateCanvasSettings both see the
        // new value.
        _deviceRole = newDeviceRole;

        //Configure per device role settings (applies only to primary display type)
        if (displayType == SOLBEZODisplayType.Primary)
        {
            // On the primary display, the Input role locks the screen to portrait and any other
            // role uses landscape with autorotate.
            if (deviceRole == SOLBEZODeviceRole.Input)
                DeviceHelper.SetScreenOrientationPortrait();
            else
                DeviceHelper.SetScreenOrientationLandscapeWithAutorotate();
        }

        //Configure Managed UIs by Device Role (applies to all display types)
        if (uiManager != null)
            uiManager.UpdateCanvasSettings();
    }

    ////////////////////
    //Observer helpers//
    ////////////////////

    public bool ScreenIsInStack<T> () where T : ScreenFlowState
    {
        bool foundMatch = false;
        // Bottom-up scan that returns true if any stacked state is a T or a subclass of T.
        for (int i = 0; i < _stateStack.Count; i++)
        {
            if (_stateStack[i] is T)
            {
                foundMatch = true;
                break;
            }
        }
        return foundMatch;
    }

    public T GetTopScreenInstance<T> () where T : ScreenFlowState
    {
        T matchingScreen = null;
        // Top-down scan that returns the T nearest the top, or null when none is stacked.
        for (int i = _stateStack.Count - 1; i >= 0; i--)
        {
            if (_stateStack[i] is T)
            {
                matchingScreen = _stateStack[i] as T;
                break;
            }
        }

        return matchingScreen;
    }

    public List<T> GetAllScreensOfTypeFromTopToBottom<T> () where T : ScreenFlowState
    {
        List<T> allMatches = new List<T>();
        // Index 0 of the result is the topmost match; the list is empty when nothing matches.
        for (int i = _stateStack.Count - 1; i >= 0; i--)
        {
            if (_stateStack[i] is T)
                allMatches.Add(_stateStack[i] as T);
        }

        return allMatches;
    }

    //Popups that we can backgrounder guessers out of
    //Useful for checking whether we need to cancel out of a connection in progress in order to guesser out of the popup
    //Returns true if has pause popup or other device in pause popup on mainController.stateMachine
    public bool IsOnPausePopup()
    {
        bool foundMatch = false;
        for (int i = 0; i < _stateStack.Count; i++)
        {
            if (_stateStack[i] is ScreenFlowStatePauseMenuPopup ||
                _stateStack[i] is ScreenFlowStateOtherDeviceInPause)
            {
                foundMatch = true;
                break;
            }
        }
        return foundMatch;
    }

    public bool IsOnConnectivityRelatedPopup()
    {
        bool foundMatch = false;
        for (int i = 0; i < _stateStack.Count; i++)
        {
            // Subclasses also match, e.g. any state derived from
            // ScreenFlowStateConnectingBasePopup.
            if (_stateStack[i] is ScreenFlowStateReconnecting ||
                _stateStack[i] is ScreenFlowStateConnectingBasePopup ||
                _stateStack[i] is ScreenFlowStateConnectionFailedPopup ||
                _stateStack[i] is ScreenFlowStateReconstructionPopup ||
                _stateStack[i] is ScreenFlowStateNetworkErrorPopup)
            {
                foundMatch = true;
                break;
            }
        }
        return foundMatch;
    }

    public bool IsOnGuesserInteractablePopup ()
    {
        return IsOnPausePopup() || IsOnConnectivityRelatedPopup();
    }

    //////////////
    //FETCH CODE//
    //////////////

    //may return null
    public static ScreenFlowStateMachine Doubleton(SOLBEZODisplayType myDisplayType)
    {
        // Every display type other than Primary returns the secondary instance.
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
} 
