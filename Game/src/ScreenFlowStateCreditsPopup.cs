using UnityEngine;

/*
    Credits popup displaying devs that helped create Versus
    No pausescreenconfig usage here because we leave this popup open all
    game long so people can click the stars randomly on first two levels to
    possibly fidn an easter egg.
 */
public class ScreenFlowStateCreditsPopup : ScreenFlowStatePopup
{
    protected UICreditsPopup _creditsPopup;

    public ScreenFlowStateCreditsPopup() : base() {}

    /// <summary>
    /// Only spawns the popup; it has no config-driven closing.
    /// </summary>
    public override void Enter()
    {
        _managedScreen = _managedPopup = _creditsPopup = UIManager.Doubleton(_displayType).SpawnScreen<UICreditsPopup>();
        base.Enter();
    }
}
