/*
 * Plays the between-round announcement: after a delay the announcer body tweens to a set x with
 * footstep audio, then after timed waits two cards flip from their off to their on objects, each
 * with a sound and a camera shake. Both card texts are built from the match scores and the
 * manager's round state when the sequence begins, not when each card flips. When the scores show a
 * match winner, the cards are reset and the announcer tweens back to the saved x before
 * OnRoundAnnounceSequenceComplete is raised; otherwise it is raised right after the second card.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// Announcer walks on, flips a result card and a next-round card, and walks back off only when the
/// match is won.
/// </summary>
public class RoundAnnouncerContainer : RectTransformBehaviour
{
   [Header ("References")]
   [SerializeField] protected RectTransform _announcerBody;
   /// <summary>
   /// Each card is a pair of objects, an off state and an on state, toggled so that one of the pair
   /// is active at a time.
   /// </summary>
   [SerializeField] protected RectTransform _card1Off;
   [SerializeField] protected RectTransform _card1On;
   [SerializeField] protected RectTransform _card2Off;
   [SerializeField] protected RectTransform _card2On;
   [SerializeField] protected TextMeshProUGUI _card1Text;
   [SerializeField] protected TextMeshProUGUI _card2Text;

   [Header("AnimationSettings")]
   [SerializeField] protected float _moveAnnouncerToPosX;
   [SerializeField] protected float _moveAnnouncerTime;
   [SerializeField] protected Ease _moveAnnouncerEase;
   
   [Header ("Settings")]
   [SerializeField] protected CameraShaker.CameraShakeSettings _cameraShakeSettings;
   [SerializeField] protected float _moveAnnouncerDelay;
   [SerializeField] protected float _timeTillCard1;
   [SerializeField] protected float _timeTillCard2;
   [SerializeField] protected float _timeAfterCard2;
    
   // Callbacks
   public Action OnRoundAnnounceSequenceComplete = () => { };

   // Runtime Variables
   protected CompetitiveModeScoreData _matchScores;
   /// <summary>
   /// Only the x component is used, as the target of the walk back.
   /// </summary>
   protected Vector2 _originalAnchoredPos;
   
   // Public Methods

   public void DoRoundAnnounceSequence( CompetitiveModeScoreData matchScores, SOLBEZODisplayType displayType )
   {
      _matchScores = matchScores;
      // Stored up front because every camera shake in the sequence is sent to this display.
      _displayType = displayType;
      
      gameObject.SetActive( true );
      
      // Resetting both pairs here means a repeated call starts from unflipped cards even if an
      // earlier run left them showing.
      _card1Off.gameObject.SetActive( true );
      _card2Off.gameObject.SetActive( true );
      _card1On.gameObject.SetActive( false );
      _card2On.gameObject.SetActive( false );
      
      // The position is saved before the walk-in so the walk back goes to where the announcer
      // started.
      _originalAnchoredPos = _announcerBody.anchoredPosition;

      _card1Text.text = GetRoundResolutionString();
      _card2Text.text = GetRoundPreparationString();

      // The steps chain through start and complete callbacks, so the first card flips only after
      // _moveAnnouncerDelay, _moveAnnouncerTime and _timeTillCard1 have passed in turn.
      WrapInSequenceAndRegister( _announcerBody.DOAnchorPosX( _moveAnnouncerToPosX, _moveAnnouncerTime, false ).SetEase(_moveAnnouncerEase).SetDelay(_moveAnnouncerDelay).OnStart( HandleMoveAnnouncerStart ).OnComplete( HandleMoveAnnouncerComplete ) );
   }
   
   // Internal Methods


   protected void HandleMoveAnnouncerStart()
   {
      // Footsteps are keyed to this object, so StopFootsteps with the same owner ends this loop.
      AudioManager.Singleton().competitiveMode.Footsteps(this);

   }
   
   protected void HandleMoveAnnouncerComplete()
   {
      AudioManager.Singleton().competitiveMode.StopFootsteps(this);

      DOTweenInvoke( Card1, _timeTillCard1 );
   }

   protected void Card1()
   {
      AudioManager.Singleton().competitiveMode.AnnouncerCard();

      CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, takeCurrentPosAsCenter: true );
      
      _card1Off.gameObject.SetActive( false );
      _card1On.gameObject.SetActive( true );
      
      // The second card is timed from the first card's flip, not from the end of the walk.
      DOTweenInvoke( Card2, _timeTillCard2 );
   }

   protected void Card2()
   {
      AudioManager.Singleton().competitiveMode.AnnouncerCard();

      CameraShaker.ShakeCamera(_displayType, _cameraShakeSettings, takeCurrentPosAsCenter: true );
      
      _card2Off.gameObject.SetActive( false );
      _card2On.gameObject.SetActive( true );

      // With no match winner the sequence ends here, leaving the announcer on screen with both
      // cards showing.
      if( CompetitiveModeManager.Singleton().GetMatchWinnerFromScores( _matchScores ) != null )
      {
         DOTweenInvoke( PutCardsAwayAndWalkBack, _timeAfterCard2 );
      }
      else
      {
         OnRoundAnnounceSequenceComplete();
      }

   }

   protected void PutCardsAwayAndWalkBack()
   {
      // The same reset as at the start, so the announcer leaves with both cards unflipped.
      _card1Off.gameObject.SetActive( true );
      _card2Off.gameObject.SetActive( true );
      _card1On.gameObject.SetActive( false );
      _card2On.gameObject.SetActive( false );
      
      // The return reuses the walk-in time and ease but has no delay.
      WrapInSequenceAndRegister( _announcerBody.DOAnchorPosX( _originalAnchoredPos.x, _moveAnnouncerTime, false ).SetEase(_moveAnnouncerEase).OnStart( HandleReturnAnnouncerStart ).OnComplete( HandleReturnAnnouncerComplete ) );
   }

   protected void HandleReturnAnnouncerStart()
   {
      AudioManager.Singleton().competitiveMode.Footsteps(this);
   }
   
   protected void HandleReturnAnnouncerComplete()
   {
      AudioManager.Singleton().competitiveMode.StopFootsteps(this);

      OnRoundAnnounceSequenceComplete();
   }

   protected string GetRoundResolutionString()
   {
      string returnString = string.Empty;

      // The winner is looked up by score; the round winner being null is what counts as a tie.
      if( CompetitiveModeManager.Singleton().GetMatchWinnerFromScores( _matchScores ) != null )
      {
         // A match win outranks the round result, so the final winning round never shows the NICE
         // ONE text.
         returnString = $"TEAM {CompetitiveModeManager.Singleton().GetMatchWinnerFromScores( _matchScores ).teamName.ToUpper()} HAS WON THE GAME!";
      }
      else if( CompetitiveModeManager.Singleton().GetWinningTeamCurrentRound() == null )
      {
         returnString = "IT'S A TIE!";
      }
      else
      {
         // The S is appended after upper-casing, so a team named Fox gives "NICE ONE FOXS."
         returnString = $"NICE ONE {CompetitiveModeManager.Singleton().GetWinningTeamCurrentRound().teamName.ToUpper()}S.";
      }

      return returnString;
   }

   protected string GetRoundPreparationString()
   {
      string returnString = string.Empty;

      // One point short of winning is the final-round threshold; for example, with roundsToWin 3
      // either team on 2 triggers FINAL ROUND.
      float finalRoundThreshold = MainController.Singleton().competitiveModeConfig.roundsToWin - 1;

      // The match winner is tested first, so a team that has reached roundsToWin shows ALL HAIL
      // even though its score is also over the final-round threshold.
      if( CompetitiveModeManager.Singleton().GetMatchWinnerFromScores( _matchScores ) != null )
      {
         returnString = $"ALL HAIL {CompetitiveModeManager.Singleton().GetMatchWinnerFromScores( _matchScores ).teamName.ToUpper()}. ALL HAIL {CompetitiveModeManager.Singleton().GetMatchWinnerFromScores( _matchScores ).teamName.ToUpper()}.";
      }
      else if( _matchScores.scoreTeamA >= finalRoundThreshold || _matchScores.scoreTeamB >= finalRoundThreshold )
      {
         returnString = "FINAL ROUND???";
      }
      else
      {
         // +2 because the current index is zero-based and the text names the round after it.
         returnString = $"GET READY FOR ROUND {CompetitiveModeManager.Singleton().currentRoundIndex + 2}!";
      }

      return returnString;
   }
}
