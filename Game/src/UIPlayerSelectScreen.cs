/*
 * Runs the player-select step as a chain of PlayerSelectFlowState objects and keeps two paired
 * displays in step between states. When a state is already active, TransitionTo turns off
 * interaction, stores the target state and waits for the current state's OnTransitionComplete.
 * Then it enters the stored state, reports completion to the other device through the network
 * layer, and turns interaction back on only once the remote completion has also arrived through
 * OtherScreenTransitionComplete. Static primary and secondary references make each instance
 * reachable by display type while it is entered. An unexpected disconnect swaps in the reconnect
 * transition prefab.
 */
using UnityEngine;

public class UIPlayerSelectScreen : UIScreen
{
   protected PlayerSelectFlowState _currentState;
   protected PlayerSelectFlowState _pendingState;
   /// <summary>
   /// These two flags are cleared when a transition starts, and CheckBothTransitions needs both set
   /// before input returns.
   /// </summary>
   protected bool _myScreenTransitionComplete;
   protected bool _otherScreenTransitionComplete;
   
   [SerializeField] protected UITransition _reconnectTransitionPrefab;

   public override void EnterScreen(ScreenFlowState screenFlowState)
   {
      base.EnterScreen(screenFlowState);

      if (_displayType == SOLBEZODisplayType.Primary)
         _doubletonPrimary = this;
      else
         _doubletonSecondary = this;

      AnalyticsManager.Singleton().EnterScreen(AnalyticsManager.ScreenName.playerSelectScreen, screenFlowState.screenFlowStateMachine.deviceRole.ToString(), false);
      
      SOLBEZO.OnUnexpectedDisconnect += HandleUnexpectedDisconnect;
   }

   public override void ExitScreen()
   {
      if (_displayType == SOLBEZODisplayType.Primary && Doubleton(_displayType) == this)
         _doubletonPrimary = null;
      else
         _doubletonSecondary = null;

      SOLBEZO.OnUnexpectedDisconnect -= HandleUnexpectedDisconnect;
      
      base.ExitScreen();
   }

   public override void UpdateScreen(float deltaTime)
   {
      base.UpdateScreen(deltaTime);

      // TransitionTo must have set a state before the first update; there is no null check here.
      _currentState.Update(deltaTime);
   }

   public void TransitionTo(PlayerSelectFlowState newState)
   {
      // On the first call there is nothing to leave, so the state is entered at once, with no
      // handshake and no change to interactivity.
      if (_currentState != null)
      {
         _myScreenTransitionComplete = _otherScreenTransitionComplete = false;
         SetInteractivity(false);
         
         _pendingState = newState;
         // The handler is added for each transition and removed when it first runs, so it runs
         // once per transition.
         _currentState.OnTransitionComplete += HandleTransitionComplete;
         _currentState.TransitionToState(newState);
      }
      else
         SetAndEnterState(newState);
   }

   protected void HandleUnexpectedDisconnect(SOLBEZODiscoveredDeviceOption deviceOption, SOLBEZODeviceRole? deviceRole)
   {
      // Replaces the inherited transition prefab, so the screen transition after a lost connection
      // uses the reconnect one.
      _screenTransitionPrefab = _reconnectTransitionPrefab;
   }

   protected void HandleTransitionComplete()
   {
      // The handler must come off the old state here, because the next line replaces
      // _currentState.
      _currentState.OnTransitionComplete -= HandleTransitionComplete;
      SetAndEnterState(_pendingState);
      _myScreenTransitionComplete = true;
      SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPlayerSelectOtherScreenTransitionComplete();
      CheckBothTransitions();
   }

   public void OtherScreenTransitionComplete()
   {
      // Either side may finish first, so both paths end in the same check.
      _otherScreenTransitionComplete = true;
      CheckBothTransitions();
   }

   protected void CheckBothTransitions()
   {
      if (_myScreenTransitionComplete && _otherScreenTransitionComplete)
      {
         SetInteractivity(true);
         if (_currentState != null)
            _currentState.BothDevicesTransitionComplete();
      }
   }

   protected void SetAndEnterState(PlayerSelectFlowState newState)
   {
      if (_currentState != null)
         _currentState.Exit();
      _currentState = newState;
      _currentState.Enter();
   }

   #region Singleton
   /// <summary>
   /// Set in EnterScreen according to _displayType and read by Doubleton.
   /// </summary>
   protected static UIPlayerSelectScreen _doubletonPrimary;
   protected static UIPlayerSelectScreen _doubletonSecondary;

   public static UIPlayerSelectScreen Doubleton(SOLBEZODisplayType myDisplayType)
   {
      return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
   }
   #endregion
}
