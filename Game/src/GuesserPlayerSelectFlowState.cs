/// <summary>
/// Base for guesser flow states; it caches the guesser screen at construction. DoTransition
/// subscribes to the manager's completion event before starting the transition, so even one that
/// completes at once is caught. The handler then unsubscribes and forwards to OnTransitionComplete,
/// so each transition reports once.
/// </summary>
public abstract class GuesserPlayerSelectFlowState : PlayerSelectFlowState
{
    protected UIGuesserPlayerSelectScreen _playerSelectScreen;

    public GuesserPlayerSelectFlowState(): base()
    {
        _playerSelectScreen = UIGuesserPlayerSelectScreen.Singleton();
    }

    protected void DoTransition(System.Action transition)
    {
        _playerSelectScreen.transitionManager.OnTransitionComplete += HandleTransitionComplete;
        transition();
    }

    protected void HandleTransitionComplete()
    {
        _playerSelectScreen.transitionManager.OnTransitionComplete -= HandleTransitionComplete;
        OnTransitionComplete();
    }
}
