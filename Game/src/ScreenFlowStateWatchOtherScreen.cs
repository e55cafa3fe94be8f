/// <summary>
/// Screen-flow state whose Enter spawns the watch-other-screen UI for its display type and
/// registers it as the managed screen.
/// </summary>
public class ScreenFlowStateWatchOtherScreen : ScreenFlowState
{
	protected UIWatchOtherScreenScreen _watchOtherScreenScreen = null;

	public ScreenFlowStateWatchOtherScreen()
	{

	}

    public override void Enter()
    {
		_managedScreen = _watchOtherScreenScreen = UIManager.Doubleton(_displayType).SpawnScreen<UIWatchOtherScreenScreen>();

		base.Enter();
    }
}
