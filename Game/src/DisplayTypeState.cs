/*
 * Base state that carries the display it serves and a reference to its owning machine;
 * DisplayTypeStateMachine.AddState assigns both, and SetDisplayType is virtual, so subclasses may
 * override it.
 */
using UnityEngine;

public class DisplayTypeState : State
{
    public DisplayTypeStateMachine displayTypeStateMachine;

    private StateMachine stateMachine
    {
        get
        {
            return displayTypeStateMachine;
        }
    }

    protected SOLBEZODisplayType _displayType;
    public SOLBEZODisplayType displayType { get { return _displayType; } }

    public virtual void SetDisplayType(SOLBEZODisplayType displayType)
    {
        _displayType = displayType;
    }
}
