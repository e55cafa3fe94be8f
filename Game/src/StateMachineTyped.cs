/// <summary>
/// StateMachine whose states all share one type and whose owner is the machine itself (e.g. a
/// discovered device option). It is still a StateMachine, so its states can hand it out as one.
/// Every added state goes through the typed AddState, which owners override to wire themselves
/// into the state before it enters.
/// </summary>
public class StateMachine<TOwner, TState> : StateMachine
    where TOwner : StateMachine<TOwner, TState>
    where TState : State
{
    protected sealed override void AddState(State state)
    {
        AddState((TState)state);
    }

    protected virtual void AddState(TState state)
    {
        base.AddState(state);
    }
}
