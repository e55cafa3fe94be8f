/*
 * Plays the feedback effect shown when a player is picked, on whichever device this screen runs.
 * EnterScreen reads the active player for the current mode, reports it to analytics, plays audio
 * and shows the photo. It then plays either the starburst (existing player) or the circles (new
 * player), grows the photo, and spawns a ring of photo particles that fly out, fade and shrink
 * while their shared parent rotates. `_addingNewPlayer` is stored in EnterScreen before
 * SpawnPhotoParticles reads it, so that order must hold. UpdateScreen counts elapsed time and
 * fires OnNextScreen once on the Input device. ExitScreen on that device clears temporary player
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

/// <summary>
/// Feedback shown on both devices when a player is picked: a starburst for an existing player,
/// circles for a new one, plus photo particles.
/// </summary>
public class UIPlayerSelectFeedbackScreen : UIScreen
{
   [Header("References")]
   [SerializeField] protected RectTransform _feedbackParent;
   [SerializeField] protected RectTransform _selfieMask;
   [SerializeField] protected PlayerPhotoDisplay _playerSelfie;
   [SerializeField] protected Image _circlesImage;
   [SerializeField] protected Image _starburstImage;
   [SerializeField] protected Image _newPlayerPhotoBackground;
   /// <summary>
   /// Instantiated once per particle under `_playerPhotoParticleParent`. Rotating that parent at
   /// the end of SpawnPhotoParticles turns every particle together.
   /// </summary>
   [SerializeField] protected PlayerPhotoParticle _playerPhotoParticlePrefab;
   [SerializeField] protected Transform _playerPhotoParticleParent;
   
   [Header("Settings")]
   [SerializeField] protected float _timeToNextScreen;
   
   [Header("Typer-only Settings")]
   [SerializeField] protected Vector2 _typerCalloutStartAnchoredPos;
   [SerializeField] protected Vector2 _typerCalloutEndAnchoredPos;
   [SerializeField] protected float _typerTranslateFeedbackTime;
   [SerializeField] protected Ease _typerTranslateFeedbackEase;
   
   [Header("Guesser-only Settings")]
   [SerializeField] protected Image _guesserNewPlayerAccentLines;
   /// <summary>
   /// The accent lines fade to alpha 0 and scale to `_guesserAccentLinesScaleTo` over this same
   /// duration, so both tweens finish together.
   /// </summary>
   [SerializeField] protected float _guesserAnimateOutAccentLinesTime;
   [SerializeField] protected float _guesserAccentLinesScaleTo;
   [SerializeField] protected Ease _guesserTranslateAccentLinesEase;
   [SerializeField] protected Ease _guesserFadeAccentLinesEase;
   [Header("Circles Animation")]
   [SerializeField] protected float _initialAlphaCutoff = 0.75f;
   [SerializeField] protected float _finalAlphaCutoff = 0.001f;
   /// <summary>
   /// The circles are reset to scale zero and grow to this uniform scale over
   /// `_circlesAnimateLinesTime`.
   /// </summary>
   [SerializeField] protected float _circlesScaleTo;
   [SerializeField] protected Ease _circlesScaleEase;
   [SerializeField] protected float _circlesAnimateLinesTime;
   [SerializeField] protected Ease _circlesAnimateLinesEase;
   [Header("Startburst Animation")]
   [SerializeField] protected float _starburstScaleFrom;
   [SerializeField] protected float _starburstScaleTo;
   [SerializeField] protected float _starburstScaleTime;
   [SerializeField] protected Ease _starburstScaleEase;
   [SerializeField] protected Ease _starburstFadeEase;
   [Header("Player Photo Animations")]
   [SerializeField] protected float _scalePhotoTo;
   [SerializeField] protected float _scalePhotoTime;
   [SerializeField] protected Ease _scalePhotoEase;
   [Header("Particle Animations: Old Player")]
   [SerializeField] protected int _numPhotoParticles;
   /// <summary>
   /// Distance from the selfie's anchored position to each particle's spawn point on the ring.
   /// </summary>
   [SerializeField] protected float _photoParticleSpawnRadius;
   [SerializeField] protected float _particleScale;
   /// <summary>
   /// Extra outward travel beyond the spawn point, used when `_addingNewPlayer` is false.
   /// </summary>
   [SerializeField] protected float _particleMoveDistance;
   [SerializeField] protected float _particleMoveTime;
   [SerializeField] protected Ease _particleMoveEase;
   [SerializeField] protected Ease _particleFadeEase;
   [SerializeField] protected float _particleScaleTo;
   [SerializeField] protected Ease _particleScaleEase;
   [Header("Particle Animations: New Player")]
   [SerializeField] protected float _particleMoveDistanceOldPlayer;
   /// <summary>
   /// Read instead of `_particlesParentRotationAngles` when `_addingNewPlayer` is true.
   /// </summary>
   [SerializeField] protected float _particlesParentRotationAnglesOldPlayer;
   [Header("Particles Parent Animation")]
   [SerializeField] protected float _particlesParentRotateTime;
   /// <summary>
   /// Target angle around the z axis that the particle parent tweens to over
   /// `_particlesParentRotateTime`.
   /// </summary>
   [SerializeField] protected float _particlesParentRotationAngles;
   [SerializeField] protected Ease _particlesParentRotateEase;
   
   /// <summary>
   /// Starts as an empty delegate, so UpdateScreen can invoke it without a null check when nothing
   /// has subscribed.
   /// </summary>
   public Action OnNextScreen = () => {};
   
   /// <summary>
   /// Grows by deltaTime every frame, on both devices.
   /// </summary>
   protected float _timePassed;
   protected float _alphaCutoff;
   protected bool _addingNewPlayer;
   /// <summary>
   /// Latches after the first trigger, so OnNextScreen fires at most once.
   /// </summary>
   protected bool _triggeredNextScreen;
   
   public override void EnterScreen(ScreenFlowState screenFlowState)
   {
      base.EnterScreen(screenFlowState);

      PlayerData playerData = PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode);
      var addingNewPlayer = PlayerDataManager.Singleton().addingNewPlayer;
      var playerID = playerData.playerID;
      var retakenPhoto = PlayerDataManager.Singleton().currentPlayerPhotoRetaken;

      var totalPlayersThisMode = PlayerDataManager.Singleton().GetPlayerCount(ModeManager.Singleton().currentMode);
      var firstTimeInSessionThisMode = PlayerDataManager.Singleton().GetActivePlayerFirstTimeActiveInSession(ModeManager.Singleton().currentMode);
      // The device role, as text, is sent to analytics as the current screen.
      var currentScreen = screenFlowState.screenFlowStateMachine.deviceRole.ToString();
      AnalyticsManager.Singleton().PlayerSelected(addingNewPlayer, playerID, retakenPhoto, totalPlayersThisMode, firstTimeInSessionThisMode, currentScreen);
      
      AudioManager.Singleton().nonGameplay.PlayerSelectFeedback(_displayType);

      // The same player data is fetched again for each particle in SpawnPhotoParticles.
      SetSelfie(_playerSelfie, playerData);

      // Only the typer device slides the callout into place.
      if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
      {
         // Snapping to the start first makes the slide always begin from the same place.
         _feedbackParent.anchoredPosition = _typerCalloutStartAnchoredPos;
         _feedbackParent.DOAnchorPos(_typerCalloutEndAnchoredPos, _typerTranslateFeedbackTime).SetEase(_typerTranslateFeedbackEase);
      }

      // Stored in a field because SpawnPhotoParticles reads it for particle distance and parent
      // rotation.
      _addingNewPlayer = PlayerDataManager.Singleton().addingNewPlayer;
      // The addingNewPlayer flag chooses between the starburst and circle effects, and it also
      // changes particle distance and parent rotation later.
      if (!_addingNewPlayer)
      {
         _circlesImage.gameObject.SetActive(false);
         _starburstImage.gameObject.SetActive(true);
         // The photo background shows only for an existing player.
         _newPlayerPhotoBackground.gameObject.SetActive(true);
         ScaleStarburst();
      }
      else
      {
         _circlesImage.gameObject.SetActive(true);
         _starburstImage.gameObject.SetActive(false);
         _newPlayerPhotoBackground.gameObject.SetActive(false);
         ScaleCircles();

         // Accent lines appear only on the guesser device, and only for a new player.
         if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Display)
         {
            _guesserNewPlayerAccentLines.gameObject.SetActive(true);
            // Fade and scale run together, so the lines grow while they disappear.
            _guesserNewPlayerAccentLines.DOFade(0, _guesserAnimateOutAccentLinesTime).SetEase(_guesserFadeAccentLinesEase);
            _guesserNewPlayerAccentLines.transform.DOScale(_guesserAccentLinesScaleTo, _guesserAnimateOutAccentLinesTime).SetEase(_guesserTranslateAccentLinesEase);
         }
      }

      var scalePhotoVector3 = new Vector3(_scalePhotoTo, _scalePhotoTo, _scalePhotoTo);
      // Tweens from the photo's current scale to `_scalePhotoTo`. Unlike the starburst and
      // circles, the scale is not reset first.
      _playerSelfie.rectTransform.DOScale(_scalePhotoTo, _scalePhotoTime).SetEase(_scalePhotoEase);
      
      SpawnPhotoParticles();
   }   

   public override void UpdateScreen(float deltaTime)
   {
      base.UpdateScreen(deltaTime);
      
      _timePassed += deltaTime;

      // Only the typer device advances, and only once, because the flag stops repeat calls on
      // later frames.
      if (_screenFlowState.screenFlowStateMachine.deviceRole == SOLBEZODeviceRole.Input && _timePassed >= _timeToNextScreen && !_triggeredNextScreen)
      {
         // The flag is set before the callback, so a handler that throws still cannot cause a
         // second trigger.
         _triggeredNextScreen = true;
         OnNextScreen();
      }
   }

   public override void ExitScreen()
   {
      // Temporary player data is cleared only by the typer, so the other device does not clear it
      // a second time.
      if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
         PlayerDataManager.Singleton().ClearTempPlayerData();
      
      // Base exit runs after the clear, so the player data is emptied before the screen finishes
      // leaving.
      base.ExitScreen();
   }
   
   protected void ScaleStarburst()
   {
      // Resetting the scale on each entry makes the tween replay from `_starburstScaleFrom` every
      // time.
      _starburstImage.transform.localScale = Vector3.one * _starburstScaleFrom;
      _starburstImage.transform.DOScale(_starburstScaleTo, _starburstScaleTime).SetEase(_starburstScaleEase);
      _starburstImage.DOFade(0, _starburstScaleTime).SetEase(_starburstFadeEase);
   }
   
   protected void ScaleCircles()
   {
      // Starting at zero makes the circles grow from nothing.
      _circlesImage.rectTransform.localScale = Vector3.zero;
      _circlesImage.rectTransform.DOScale(_circlesScaleTo, _circlesAnimateLinesTime).SetEase(_circlesScaleEase);
   }

   protected void SpawnPhotoParticles()
   {
      // Particles are spaced evenly on a circle: 8 particles gives 45 degrees each, starting
      // straight up.
      var angleBetweenParticles = 360f / _numPhotoParticles;
      // Angle 0 points straight up, which matches the first particle's zero spawn rotation.
      var currUDirection = Vector3.up;
      // With zero particles the loop body never runs, but the parent rotation tween below still
      // plays.
      for (var i = 0; i < _numPhotoParticles; i++)
      {
         // With the selfie at (0,0), radius 100 and 8 particles, particle 0 spawns at (0,100) and
         // particle 1 at about (-71,71).
         var spawnPos = _playerSelfie.rectTransform.anchoredPosition + ((Vector2)currUDirection * _photoParticleSpawnRadius);
         var currParticle = Instantiate(_playerPhotoParticlePrefab, _playerPhotoParticleParent);
         // Particle i is turned i steps about z, so with 8 particles the third one (i=2) is
         // rotated 90 degrees.
         var localSpawnRotation = Quaternion.AngleAxis(i * angleBetweenParticles, Vector3.forward);
         currParticle.transform.localRotation = localSpawnRotation;
         // The particle first takes the selfie's world position, then the anchored position below
         // places it on the ring.
         currParticle.transform.position = _playerSelfie.transform.position;
         
         // Each particle shows the same player photo, styled as the main selfie is.
         SetSelfie(currParticle, PlayerDataManager.Singleton().GetActivePlayerData(ModeManager.Singleton().currentMode));
         
         // Later particles draw above earlier ones.
         currParticle.transform.SetAsLastSibling();
         currParticle.rectTransform.anchoredPosition = spawnPos;
         currParticle.transform.localScale = Vector3.one * _particleScale;
         // This is a target position, not a length: spawn (0,100) with distance 50 moves to
         // (0,150).
         var moveDistance = currParticle.rectTransform.anchoredPosition + ((Vector2)(currUDirection * _particleMoveDistance));
         // When adding a new player, the fields labelled for an old player are used for distance
         // and rotation.
         if (_addingNewPlayer)
            moveDistance = currParticle.rectTransform.anchoredPosition + ((Vector2)(currUDirection * _particleMoveDistanceOldPlayer));
         // Move, fade and scale share `_particleMoveTime`, so each particle arrives fully faded
         // and at its final scale.
         currParticle.rectTransform.DOAnchorPos(moveDistance, _particleMoveTime).SetEase(_particleMoveEase);
         // Fading the canvas group fades the particle's whole photo hierarchy at once.
         currParticle.canvasGroup.DOFade(0, _particleMoveTime).SetEase(_particleFadeEase);
         currParticle.transform.DOScale(_particleScaleTo, _particleMoveTime).SetEase(_particleScaleEase);

         // The direction is rotated by one step each pass to match the particle's spawn rotation.
         currUDirection = (Quaternion.AngleAxis(angleBetweenParticles, Vector3.forward) * currUDirection);
      }
      var particlesParentRotation = Quaternion.AngleAxis(_particlesParentRotationAngles, Vector3.forward);
      if (_addingNewPlayer)
         particlesParentRotation = Quaternion.AngleAxis(_particlesParentRotationAnglesOldPlayer, Vector3.forward);
      // The parent turns while the particles fly out, so their straight paths sweep around the
      // selfie.
      _playerPhotoParticleParent.DORotateQuaternion(particlesParentRotation, _particlesParentRotateTime).SetEase(_particlesParentRotateEase);
   }

   /// <summary>
   /// Used for both the main selfie and every particle, so all of them get the same team styling in
   /// competitive mode.
   /// </summary>
   protected void SetSelfie(PlayerPhotoDisplay photoDisplay, PlayerData playerData)
   {
      // In competitive mode the photo also takes the current team's definition.
      if (ModeManager.Singleton().IsCompetitiveMode())
         photoDisplay.Init(playerData, _displayType, CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());
      else
         photoDisplay.Init(playerData, _displayType);
   }
}
