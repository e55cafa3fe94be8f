/// <summary>
/// Base for typer flow states; the constructor stores the typer player-select screen so subclasses
/// can subscribe to its containers and call its TransitionTo.
/// </summary>
public abstract class TyperPlayerSelectFlowState : PlayerSelectFlowState
{
    protected UITyperPlayerSelectScreen _playerSelectScreen;

    public TyperPlayerSelectFlowState(): base()
    {
        _playerSelectScreen = UITyperPlayerSelectScreen.Singleton();
    }
}
