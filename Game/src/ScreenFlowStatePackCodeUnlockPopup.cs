/*
 * Popup state that spawns the pack code unlock popup and initializes it with the trivia pack given
 * at construction before base entry runs.
 */
using UnityEngine;

public class ScreenFlowStatePackCodeUnlockPopup : ScreenFlowStatePopup
{
    protected UIPackCodeUnlockPopup _packUnlockPopup;
    protected TriviaPack _triviaPack;

    public ScreenFlowStatePackCodeUnlockPopup (TriviaPack triviaPack)
    {
        _triviaPack = triviaPack;
    }

    public override void Enter()
    {
        _managedScreen = _managedPopup = _packUnlockPopup = UIManager.Doubleton(_displayType)
            .SpawnScreen<UIPackCodeUnlockPopup>();

        _packUnlockPopup.Init(_triviaPack);

        base.Enter();
    }
}
