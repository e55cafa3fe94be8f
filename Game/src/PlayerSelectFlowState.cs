/*
 * Abstract base for every player-select flow step on either device. Each subclass fixes its step
 * type and overrides lifecycle hooks plus only the transitions it supports. TransitionToState maps
 * a target state's type onto the matching protected transition method. The transition must end by
 * invoking OnTransitionComplete, either after an animation or immediately through StubTransition.
 */
using System;

public abstract class PlayerSelectFlowState
{
    /// <summary>
    /// Identifies a step so TransitionToState can choose a transition from the target's type alone,
    /// without checking its class.
    /// </summary>
    public enum PlayerSelectFlowStateType
    {
        PlayerMenu = 0,
        ConfirmPlayer = 1,
        RetakePhoto = 2,
        NewPhoto = 3,
        ConfirmPhoto = 4
    }
    protected PlayerSelectFlowStateType _stateType;
    public PlayerSelectFlowStateType stateType
    {
        get { return _stateType; }
    }

    /// <summary>
    /// Runs from the base constructor, before any subclass constructor body, so overrides should
    /// only assign _stateType and not read fields the subclass sets later.
    /// </summary>
    protected abstract void SetStateType();

    /// <summary>
    /// Starts as an empty delegate, so invoking it is harmless when no listener has been attached.
    /// </summary>
    public System.Action OnTransitionComplete = () => {};

    public PlayerSelectFlowState()
    {
        SetStateType();
    }

    public virtual void Enter() {}
    public virtual void Exit() {}
    public virtual void Update(float deltaTime) {}
    public virtual void BothDevicesTransitionComplete() {}

    /// <summary>
    /// Uses only the target's stateType; the target object itself is not kept. A value outside the
    /// five cases matches no branch and does nothing.
    /// </summary>
    public void TransitionToState(PlayerSelectFlowState state)
    {
        switch (state.stateType)
        {
            case PlayerSelectFlowStateType.PlayerMenu:
                TransitionToPlayerMenu();
                break;
            
            case PlayerSelectFlowStateType.ConfirmPlayer:
                TransitionToConfirmPlayer();
                break;
            
            case PlayerSelectFlowStateType.RetakePhoto:
                TransitionToRetakePhoto();
                break;
            
            case PlayerSelectFlowStateType.NewPhoto:
                TransitionToNewPhoto();
                break;

            case PlayerSelectFlowStateType.ConfirmPhoto:
                TransitionToConfirmPhoto();
                break;
        }
    }

    /// <summary>
    /// Unsupported transitions log an error naming the method and the concrete state class, then
    /// return without completing.
    /// </summary>
    protected virtual void TransitionToPlayerMenu()
    {
        TransitionNotImplementedError("TransitionToPlayerMenu");
    }

    protected virtual void TransitionToConfirmPlayer()
    {
        TransitionNotImplementedError("TransitionToConfirmPlayer");
    }
    
    protected virtual void TransitionToRetakePhoto()
    {
        TransitionNotImplementedError("TransitionToRetakePhoto");
    }

    protected virtual void TransitionToNewPhoto()
    {
        TransitionNotImplementedError("TransitionToNewPhoto");
    }

    protected virtual void TransitionToConfirmPhoto()
    {
        TransitionNotImplementedError("TransitionToConfirmPhoto");
    }

    private void TransitionNotImplementedError(string transitionName)
    {
        UnityEngine.Debug.LogErrorFormat("{0} not implemented for state {1}", transitionName, this.GetType().ToString());
    }

    /// <summary>
    /// Completes at once with no animation; the typer states use this, so their side reports done
    /// immediately.
    /// </summary>
    protected void StubTransition(string transitioningTo)
	{
		OnTransitionComplete();
	}
}
