/// <summary>
/// Player select screen for the typer. It marks the mode's saved screen and saves eagerly.
/// </summary>
public class ScreenFlowStateTyperPlayerSelect : ScreenFlowState
{
   protected UITyperPlayerSelectScreen _playerSelectScreen;

   public override void Enter()
   {
      _managedScreen = _playerSelectScreen = UIManager.Doubleton(_displayType).SpawnScreen<UITyperPlayerSelectScreen>();

      base.Enter();

      ReconstructionAbstractionHelper.SetScreenToPlayerSelect(ModeManager.Singleton().currentMode);

      //it makes sense to save this eagerly for player data and the order of the airplay players
      if(ReconstructionAbstractionHelper.SaveDataToDiskIfPossible(ModeManager.Singleton().currentMode) == false)
      {
         //this is a weird situation, but it is possible in casual mode to hit gameplay without ever saving this datetime and a networked game will
         //overwrite our non-networked data without it...
         GlobalDataManager.Singleton().SerializeCurrentTime();
      }
   }
}
