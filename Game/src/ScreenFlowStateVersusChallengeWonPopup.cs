/// <summary>
/// Popup state that spawns the challenge won popup and passes it the guesser popup data before the
/// base Enter. Callers can start its outro and poll Outroing until the UI reports it has finished.
/// </summary>
public class ScreenFlowStateVersusChallengeWonPopup : ScreenFlowStatePopup
{
   protected VsGuesserPopupData _popupData;
   protected UIVersusChallengeWonPopup _challengeWonPopup;

   public ScreenFlowStateVersusChallengeWonPopup(VsGuesserPopupData popupData)
   {
      _popupData = popupData;
   }

   public override void Enter()
   {
      _managedScreen = _managedPopup = _challengeWonPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIVersusChallengeWonPopup>();
      _challengeWonPopup.Init(_popupData);

      base.Enter();
   }

   public void DoOutroAnimation()
   {
      _challengeWonPopup.DoOutroAnimation();
   }

   public bool Outroing()
   {
      return _challengeWonPopup.isDoingOutro;
   }

}
