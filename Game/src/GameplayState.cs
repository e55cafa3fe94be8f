/*
 * Each gameplay state derives from this class and gets a debug log line on all four lifecycle
 * calls. Each override runs the base method first and then logs the state's ToString() name, so
 * entering, exiting, disabling and enabling are all reported the same way.
 */
using UnityEngine;

/// <summary>
/// Base class for the gameplay states, use this for logic shared between them
/// </summary>
public class GameplayState : DisplayTypeState
{
    public GameplayState()
    {
    }

    public override void Enter()
    {
        base.Enter();
        GameplayStateDebug("Gameplay State Entered: " + ToString());
    }

    public override void Exit()
    {
        base.Exit();
        GameplayStateDebug("Gameplay State Exited: " + ToString());
    }

    public override void Disable()
    {
        base.Disable();
        GameplayStateDebug("Gameplay State Disabled: " + ToString());
    }

    public override void Enable()
    {
        base.Enable();
        GameplayStateDebug("Gameplay State Enabled: " + ToString());
    }

    #region Debug
    protected void GameplayStateDebug(string debugMessage)
    {
        // Nothing is logged unless the debug config turns on gameplay state machine logging.
        if (DebugConfig.Singleton().GetLogGameplayStateMachine()) Debug.Log(debugMessage);
    }
    #endregion
}
