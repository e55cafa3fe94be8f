/*
 * Waits for one UnityEvent: SetupTransition subscribes to it, and its first firing unsubscribes
 * and raises OnTransitionComplete. HandleTransitionComplete reads the stored event, so
 * SetupTransition must run first.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class TransitionManager
{
    public Action OnTransitionComplete = delegate () { };

    protected UnityEvent _eventYoureWaitingFor = null;

    protected void SetupTransition(UnityEvent eventYoureWaitingFor)
    {
        eventYoureWaitingFor.AddListener(HandleTransitionComplete);
        _eventYoureWaitingFor = eventYoureWaitingFor;
    }
    protected void HandleTransitionComplete()
    {
        _eventYoureWaitingFor.RemoveListener(HandleTransitionComplete);

        OnTransitionComplete.Invoke();
    }
}
