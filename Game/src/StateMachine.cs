using System.Collections.Generic;
using UnityEngine;

public class StateMachine
{
    public System.Action<State> OnStateChanged = delegate { };
    public System.Action<State> OnStateSet = delegate { };
    public System.Action<State> OnStatePushed = delegate { };

    public System.Action OnStateMachineExit = delegate { };

    //The stack of states
    protected readonly List<State> _stateStack = new List<State>();

    /// <summary>
    /// Exits every stacked state, top first, and leaves the new state as the only entry.
    /// </summary>
    public virtual void SetState(State state)
    {
        ClearStateStack();
        AddState(state);

        OnStateSet(state);
    }

    protected virtual void AddState(State state)
    {
        _stateStack.Add(state);
        // The owner is set before Enter so the state can reach its machine while entering.
        GetState().stateMachine = this;
        GetState().Enter();

        OnStateChanged(GetState());
    }

    /// <summary>
    /// The old top is disabled, not exited, so it stays on the stack and gets Enable when it is
    /// popped back to.
    /// </summary>
    public virtual void PushState(State state)
    {
        //Halt the current state if there is another state active
        if (_stateStack.Count > 0)
        {
            GetState().Disable();
        }

        //Add the new state
        AddState(state);

        OnStatePushed(state);
    }

    /// <summary>
    /// Popping the last state raises OnStateMachineExit; popping with an empty stack only logs an
    /// error.
    /// </summary>
    public virtual void PopState()
    {
        if (GetState() != null)
        {
            //Exit the current state
            GetState().Exit();
            //Remove it from the list
            _stateStack.RemoveAt(_stateStack.Count - 1);

            //Enable the next state if there is one
            if (_stateStack.Count > 0)
            {
                GetState().Enable();
            }
            else
            {
                OnStateMachineExit();
            }
        }
        else
        {
            Debug.LogError("Tried to pop the current state, but there was no state to pop.");
        }
    }

    /// <summary>
    /// Compares references, so a different instance of the same state type is not found.
    /// </summary>
    public virtual bool FindState(State stateToFind)
    { 
        //Look uo
        for (int i = _stateStack.Count - 1; i >= 0; --i)
        {
            if (_stateStack[i] == stateToFind)
            {
                return true;
            }
        }

        return false;
    }

    public virtual void RemoveState(State stateToPop)
    {
        bool stateFound = false;
        //Look up
        for (int i = _stateStack.Count - 1; i >= 0; --i)
        {
            if (_stateStack[i] == stateToPop)
            {
                stateFound = true;

                // Removing the top goes through PopState so the state below is enabled; a state
                // deeper down is exited and dropped without any Enable call.
                if (_stateStack.Count - 1 == i)
                {
                    PopState();
                }
                else
                {
                    //exit the state we need to remove
                    stateToPop.Exit();
                    //remove it
                    _stateStack.RemoveAt(i);
                }


                // Only the topmost match is removed when the same instance is stacked twice.
                break;
            }
        }

        if(!stateFound)
        {
            Debug.LogError("Tried to pop the state " + stateToPop.GetType() + ", but it was not in the state machine.");
        }
    }

    public virtual void ExitStates()
    {
        ClearStateStack();
        OnStateMachineExit();
    }

    /// <summary>
    /// Exits run from top to bottom, the reverse order of entry.
    /// </summary>
    protected void ClearStateStack()
    {
        //Clean up all states from end to beginning
        for (int i = _stateStack.Count - 1; i >= 0; --i)
        {
            _stateStack[i].Exit();
        }

        //Make sure at this point we clean our list
        _stateStack.Clear();
    }

    //gets the current state
    public State GetState()
    {
        if (_stateStack.Count > 0)
        {
            return _stateStack[_stateStack.Count - 1];
        }
        else
        {
            return null;
        }
    }

    //Call this every frame
    public virtual void Update(float deltaTime)
    {
        //Make sure that the state is not null before we update
        if (GetState() != null)
        {
            GetState().Update(deltaTime);
        }
    }
}
