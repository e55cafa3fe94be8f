/// <summary>
/// Popup state that spawns the challenge accepted popup and passes it the guesser popup data before
/// the base Enter. Callers can start its outro animation and poll Outroing until the UI reports it
/// is no longer outroing.
/// </summary>
public class ScreenFlowStateVersusChallengeAcceptedPopup : ScreenFlowStatePopup
{
   protected VsGuesserPopupData _popupData;
   protected UIVersusChallengeAcceptedPopup _challengeAcceptedPopup;

   public ScreenFlowStateVersusChallengeAcceptedPopup(VsGuesserPopupData popupData)
   {
      _popupData = popupData;
   }

   public override void Enter()
   {
      _managedScreen = _managedPopup = _challengeAcceptedPopup = UIManager.Doubleton(_displayType).SpawnScreen<UIVersusChallengeAcceptedPopup>();
      _challengeAcceptedPopup.Init(_popupData);

      base.Enter();
   }

   public void DoOutroAnimation()
   {
      _challengeAcceptedPopup.DoOutroAnimation();
   }

   public bool Outroing()
   {
      return _challengeAcceptedPopup.isDoingOutro;
   }
}
