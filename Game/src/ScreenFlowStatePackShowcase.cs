/*
 * Screen state whose Enter spawns the pack showcase screen on its display and makes it the managed
 * screen.
 */
using UnityEngine;

public class ScreenFlowStatePackShowcase : ScreenFlowState
{
    protected UIPackShowcaseScreen _packShowcaseScreen;
    

    public ScreenFlowStatePackShowcase()
    {

    }

    public override void Enter()
    {
        _managedScreen = _packShowcaseScreen = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIPackShowcaseScreen>();
        
        base.Enter();
    }
}
