/*
 * Shows the pass-the-phone screen for the team given at construction. On the primary display only,
 * it caches PassThePhone as the competitive screen and saves the current mode's data to disk.
 */
using UnityEngine;

public class ScreenFlowStatePassPhone : ScreenFlowState {

    protected UIPassPhoneScreen _passPhoneScreen;
    protected TeamId _teamId;

    public ScreenFlowStatePassPhone( TeamId teamId ) {
        _teamId = teamId;
    }

    public override void Enter() {
        _managedScreen = _passPhoneScreen = UIManager.Doubleton( _displayType ).SpawnScreen<UIPassPhoneScreen>();
        base.Enter();
        if( _displayType == SOLBEZODisplayType.Primary ) {
            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen( CompetitiveModeScreen.PassThePhone );
            ReconstructionAbstractionHelper.SaveDataToDiskIfPossible( ModeManager.Singleton().currentMode );
        }
        _passPhoneScreen.SetupScreenUI( _teamId );
    }
}
