/// <summary>
/// Base for stacked states; all hooks default to doing nothing, so a subclass overrides only the
/// ones it needs.
/// </summary>
public abstract class State
{
    //Instance of the state machine
    private StateMachine _stateMachine;
    /// <summary>
    /// //This returns the state machine owning this state
    /// </summary>
    public StateMachine stateMachine
    {
        // Assigned by StateMachine.AddState before Enter runs, so it is already set inside Enter.
        get { return _stateMachine; }
        set { _stateMachine = value; }
    }
    /// <summary>
    /// Virtual methods that will be overriden by base states 
    /// </summary>
    public virtual void Enter() { }
    public virtual void Exit() { }
    public virtual void Disable() { }
    public virtual void Enable() { }
    public virtual void Update(float deltaTime) { }
}
