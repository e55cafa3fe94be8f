/*
 * State machine fixed to one display type: AddState casts each added state to DisplayTypeState,
 * throwing InvalidCastException for any other state, sets its display type and back-reference,
 * then lets the base class store it.
 */
using UnityEngine;

public class DisplayTypeStateMachine : StateMachine
{
    public readonly SOLBEZODisplayType displayType;

    public DisplayTypeStateMachine(SOLBEZODisplayType _displayType)
    {
        displayType = _displayType;
    }

    protected override void AddState(State state)
    {
        DisplayTypeState displayTypeState = (DisplayTypeState)state;
        displayTypeState.displayTypeStateMachine = this;
        displayTypeState.SetDisplayType(displayType);       

        base.AddState(state);
    }
}
