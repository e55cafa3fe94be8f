/*
 * Ties a state in the screen flow state machine to one spawned UIScreen and forwards each
 * lifecycle call to that screen. A subclass spawns the screen and assigns _managedScreen, then
 * calls base.Enter(). That runs the screen's EnterScreen, then the DisplayTypeState base Enter,
 * and logs the state name to Crashlytics. Exit runs ExitScreen and destroys the screen's
 * GameObject, so the screen is torn down together with the state. For transitions, the screen's
 * UITransition is handed to ScreenFlowStateMachine, which is called back once the UI is ready to
 * be destroyed.
 */
using UnityEngine;

/// <summary>
/// Base class for screen flow states. Subclasses set _managedScreen before calling base.Enter().
/// </summary>
public abstract class ScreenFlowState : DisplayTypeState
{

    private DisplayTypeStateMachine displayTypeStateMachine;
    public ScreenFlowStateMachine screenFlowStateMachine;
    /// <summary>
    /// Subclasses set this before base.Enter(). Enter, Exit, Enable, Disable, Update and the
    /// transition methods all dereference it.
    /// </summary>
    protected UIScreen _managedScreen = null;

    private StateMachine stateMachine { get { return screenFlowStateMachine; } }

    public UIScreen managedScreen { get { return _managedScreen; } }

    public override void Enter()
    {
        if (_managedScreen == null)
        {
            Debug.LogError("Error in class " + this.GetType() + ". Need to set _managedScreen to a reference of the screen we are currently managing before running base.Enter() so ScreenFlowState can run the UIScreen's Enter function.");
        }
        // Screen setup runs first and the base state's Enter second; the Crashlytics breadcrumb
        // and debug log come after both.
        _managedScreen.EnterScreen(this);

        base.Enter();

        CrashlyticsManager.LogGamestate(this.ToString());
        ScreenFlowStateDebug("ScreenFlowState Entered: " + this.ToString() + " (DisplayType." + _displayType.ToString() + ")");
    }

    public override void Exit()
    {
        // While the app is shutting down, a missing screen is not reported. During shutdown with
        // no screen, the teardown below is skipped as well.
        if (_managedScreen == null && !MainController.Singleton().shuttingDown)
        {
            Debug.LogError("Error in class " + this.GetType() + ". Need to set _managedScreen to a reference of the screen we are currently managing so it can automatically be destroyed on state Exit");
        }

        if (!MainController.Singleton().shuttingDown || _managedScreen != null)
        {
            _managedScreen.ExitScreen();
            // Because the GameObject is destroyed here, subclasses never destroy their own
            // screens.
            GameObject.Destroy(_managedScreen.gameObject);
        }

        base.Exit();
        ScreenFlowStateDebug("ScreenFlowState Exited: " + this.ToString() + " (DisplayType." + _displayType.ToString() + ")");
    }

    public override void Enable()
    {
        base.Enable();

        if (_managedScreen == null)
        {
            Debug.LogError("Error in class " + this.GetType() + ". Need to set _managedScreen to a reference of the screen we are currently managing.");
        }

        // Enable runs the base first and the screen second. Disable uses the reverse order and
        // tells the screen before the base state.
        _managedScreen.EnableScreen();

        ScreenFlowStateDebug("ScreenFlowState Enabled: " + this.ToString() + " (DisplayType." + _displayType.ToString() + ")");
    }

    public override void Disable()
    {
        if (_managedScreen == null)
        {
            Debug.LogError("Error in class " + this.GetType() + ". Need to set _managedScreen to a reference of the screen we are currently managing.");
        }

        _managedScreen.DisableScreen();

        base.Disable();

        ScreenFlowStateDebug("ScreenFlowState Disabled: " + this.ToString() + " (DisplayType." + _displayType.ToString() + ")");
    }

    public override void Update(float deltaTime)
    {
        _managedScreen.UpdateScreen(deltaTime);
        base.Update(deltaTime);
    }

    // Used by ScreenFlowStateMachine to determine if the state needs to allow a transition to play before setting the new state.
    public bool HasTransition()
    {
        return _managedScreen.HasTransition();
    }

    // Returns the UITransition so the ScreenFlowStateMachine can wait until the transition is all the way to the screen
    // before setting the new state.  - THIS TRANSITION WILL DESTROY THE OLD STATE ON FINISH!  Do not toy manually.
    public UITransition StartTransition()
    {
        UITransition newUITransition = _managedScreen.StartScreenTransition();
        // When the transition reports that the UI is ready to be destroyed,
        // HandleTransitionOpenFinished asks the state machine to apply the state it held back
        // until the transition finished.
        newUITransition.OnReadyToDestroyUI += HandleTransitionOpenFinished;
        return newUITransition;
    }

    public void HandleTransitionOpenFinished()
    {
        screenFlowStateMachine.TryLateSetStateAfterTransition();
    }

    protected void ScreenFlowStateDebug(string debugMessage)
    {
        // Logs only when a DebugConfig exists and has screen flow logging switched on; otherwise
        // the message is dropped.
        if (DebugConfig.Singleton() != null && DebugConfig.Singleton().GetLogScreenFlowStateMachine())
        {
            Debug.Log(debugMessage);
        }
    }

    public void SetUIScreenInteractiviy(bool active)
    {
        _managedScreen.SetInteractivity(active);
    }

}
