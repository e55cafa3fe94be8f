using UnityEngine;
using UnityEngine.Events;

/*
 * Reconstruction State Machine 
 * The User Flow is is a State Machine containing a series of steps that must be proceceeded in sequential order.
 * Each State class manages the transitions from one specific step to the next.
 * Each State may send Network Calls, wait until certain variables are populated, or simply perform changes to the current UI layout.
 * Since the Reconstruction User Flow was originally designed to be processed via coroutine waiting, this architecture allows us to ensure
 * that a specific state will be processed if it has to wait for certain variables to be populated. Use Update() when a state needs to continually check
 * if something is true, and use Enter() and Exit() when a state needs to setup and unsubscribe respectively.
 * 
 * To Utilize the State Machine:
 * 1) Create a class inheriting from ReconstructionState.
 * 2) Create the logic for that state by overriding Enter(), Exit(), and Update(), and wiring it up so you change from one state to another through...
 *		ChangeState(new MyNextState())
 *		or
 *		ChangeState(new MyNextState(optionalParameter))
 *		Remember to consider constructor params and wire them up appropriately
 * 3) Extra details to consider
 *		a) If your state will change state on network events, remember to clean up and unregister in state transition with Exit()
 *		b) Complex functionality should be contained in subclasses, so that ReconstructionState doesn't get bloated. Wire your subclasses
 *		   to Observe these states (through interfaces if you want) so your state simply CALLS a function, and your subclass waits to take a specific action when the state calls that function
 *		   this keeps the responsibilities in their respective channels.
 * 
 */
public abstract class ReconstructionState
{
	protected ScreenFlowStateReconstructionPopup _reconstructionPopup;

	/// <summary>
	/// Each state owns its own event, so whoever drives the machine must subscribe to a new state
	/// before entering it, or the transitions it fires are lost.
	/// </summary>
	private ChangeStateEvent OnChangeState = new ChangeStateEvent();
	protected class ChangeStateEvent : UnityEvent<ReconstructionState>{}
	
	/// <summary>
	/// The popup is shared by every state and holds all cross-device values, so it outlives any
	/// single state.
	/// </summary>
	public ReconstructionState(ScreenFlowStateReconstructionPopup reconstructionPopup)
	{
		_reconstructionPopup = reconstructionPopup;
	}
	
	/// <summary>
	/// Subclasses may call base.Enter() after their own work, so this log can come after a
	/// transition that Enter itself already fired.
	/// </summary>
	public virtual void Enter()
	{
		ReconstructionStateDebug("Reconstruction State Entered: "+ToString());
	}
	
	/// <summary>
	/// Overrides must unsubscribe every popup or tracker event they added here, or a stale state
	/// keeps reacting after it is replaced.
	/// </summary>
	public virtual void Exit()
	{
		ReconstructionStateDebug("Reconstruction State Exited: "+ToString());
	}
	
	//================================================
	// State Changing Internal Methods
	//================================================
	public void AddChangeStateListener(UnityAction<ReconstructionState> call)
	{
		OnChangeState.AddListener(call);
	}

	public void RemoveChangeStateListener(
		UnityAction<ReconstructionState> call)
	{           
		OnChangeState.RemoveListener(call);
	}
	
	//================================================
	// Protected Helper Methods
	//================================================
	protected void ChangeState(ReconstructionState reconstructionState)
	{
		// Only requests the change; listeners decide what happens, and code after this call still
		// runs in the old state.
		OnChangeState.Invoke(reconstructionState);
	}
	
	
	
	/// <summary>
	/// Called each frame by the owner; the base does nothing, so overriding without calling base is
	/// fine.
	/// </summary>
	public virtual void Update(float deltaTime)
	{
		//Populate if you require checking every frame instead of relying on event subscription. 
	}
	
	/// <summary>
	/// Logs only when the debug config exists and its reconstruction flag is on, so nothing is
	/// printed in builds without that config.
	/// </summary>
	protected void ReconstructionStateDebug(string debugMessage)
	{
		//Debug message helper method, to be able to toggle this state machine's debug messages
		if(DebugConfig.Singleton() != null && DebugConfig.Singleton().GetLogReconstructionStateMachine()) Debug.Log(debugMessage);
	}
}
