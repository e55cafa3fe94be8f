/*
 * Runs the victory cutscene after a round. The winning scale's column is tweened upward through
 * the sky while the camera follows it and zooms out, then the cloud and sky emojis are swapped for
 * the winners before OnVictorySequenceComplete fires. Control moves through delayed calls and
 * tween callbacks: BeginSequence waits, then LaunchTheColumn starts the column, woosh and zoom
 * tweens. A delayed call turns on following, the column tween's completion turns it off, and the
 * second zoom's completion starts emoji replacement. Following only advances while the owner calls
 * UpdateSequence each frame, and the camera fields are shared by the follow update, the final snap
 * and OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverVictorySequence : RectTransformBehaviour
{
	/// <summary>
	/// Seconds from column launch to the start of camera following, from the end of the second zoom
	/// to the first cloud swap, and from the sky swap to the completion callback.
	/// </summary>
	[Header("Timing Settings")] [SerializeField]
	protected float _delayBetweenColumnLaunchAndCameraFollow = .75f;

	[SerializeField] protected float _delayBetweenReachSkyAndReplaceEmojis = 2f;

	[SerializeField] protected float _delayAtEndOfSequence = 5f;

	[Header("Camera Follow Settings")] 
	[SerializeField] protected float _cameraFollowYOffset = 2.04f;
	[SerializeField] protected float _cameraFollowXOffsetForFlippedCanvas = 1.236f;
	/// <summary>
	/// Speeds and amplitudes for the Perlin jitter on the follow camera; the two _random flags
	/// switch jitter on for each axis.
	/// </summary>
	[SerializeField] protected float _xSpeed = 10f;
	[SerializeField] protected float _xIntensity = .6f;
	[SerializeField] protected float _ySpeed = 10f;
	[SerializeField] protected float _yIntensity = 0.01f;
	[SerializeField] protected bool _randomX = true;
	[SerializeField] protected bool _randomY = true;
	/// <summary>
	/// Per-second rates for chasing the column, multiplied by the frame time: at 10 and 0.016 s the
	/// camera closes 16% of the gap that frame, and a product of 1 or more snaps it straight onto
	/// the column.
	/// </summary>
	[SerializeField] protected float _horizontalLerpRate = 10f;
	[SerializeField] protected float _verticalLerpRate = 50f;

	[Header("Column Settings")] 
	[SerializeField] protected int _numColumnChunksToSpawnWhenShootingThroughSky = 50;

	[Header("References")]
	[SerializeField] protected Image _skyImage;
    
	[SerializeField] protected RectTransform _grandWoosh;

	[SerializeField] protected RectTransform _skyContainer;
    
	[SerializeField] protected List<CloudEmojiDisplay> _cloudEmojis;
    
	[SerializeField] protected Image _bigSkyEmoji;

	[Header("Animation Settings")] 
	[SerializeField] protected float _moveColumnToPosY;
	[SerializeField] protected float _moveColumnTime;
	[SerializeField] protected Ease _moveColumnEase;
    
	[Header("Woosh Animation Settings")] 
	[SerializeField] protected float _moveWooshToPosY;
	[SerializeField] protected float _moveWooshTime;
	[SerializeField] protected Ease _moveWooshEase;

	[Header("Zoom Out Settings")] 
	[SerializeField] protected bool _doFirstZoom;

	[SerializeField] protected float _zoomOutDelay;
	[SerializeField] protected float _zoomOutDistance;
	[SerializeField] protected float _zoomOutTime;
	[SerializeField] protected Ease _zoomOutEase;

	[Header("Second Zoom Settings")] 
	[SerializeField] protected bool _doSecondZoom;

	[SerializeField] protected float _secondZoomDelay;
	[SerializeField] protected float _secondZoomDistance;
	[SerializeField] protected float _secondZoomTime;
	[SerializeField] protected Ease _secondZoomEase;
    
	[Header("Emoji Replacement Settings")] 
	[SerializeField] protected float _replaceCloudEmojiInterval;
	[SerializeField] protected float _replaceSkyEmojiInterval;

	[SerializeField] protected CameraShaker.CameraShakeSettings _replaceCloudEmojiShakeSettings;
    
	[SerializeField] protected CameraShaker.CameraShakeSettings _replaceSkyEmojiShakeSettings;
    
	// Runtime Variables
	protected RoundOverScale _roundOverScale;
	protected TeamIndex _winningTeamIndex;
	protected TeamIndex _losingTeamIndex;
    
	// Camera Follow Variables
	protected bool _followColumn;
	protected Camera _camera;
	protected CameraShaker.CameraShakeSettings _shakeSettings;
	/// <summary>
	/// Smoothed follow position without jitter or offset; those are added to a copy each frame, so
	/// noise never builds up in this value.
	/// </summary>
	protected Vector3 _cameraFollowCurrentTruePos;
	protected Vector2 _cameraFollowCurrentPerlinDisplacement;
	/// <summary>
	/// Set on the first follow frame, which captures the camera position as both the follow start
	/// and the position OnDestroy restores.
	/// </summary>
	protected bool _cameraFollowStarted;
	protected Vector3 _originalCameraPos;
	/// <summary>
	/// Jitter is on by default; SetCameraShakingActive turns it off without stopping the follow.
	/// </summary>
	protected bool _shaking = true;
    
	// Callbacks
	public Action OnVictorySequenceComplete = () => { };

	// Public Methods
	
	public void BeginSequence( RoundOverScale winningScale, TeamIndex winningTeamIndex, 
		CameraShaker.CameraShakeSettings shakeSettings, float delay, SOLBEZODisplayType displayType)
	{
		_displayType = displayType;
		
		// This is ON during the round
		gameObject.SetActive( true );
        
		_roundOverScale = winningScale;
		_winningTeamIndex = winningTeamIndex;
		_shakeSettings = shakeSettings;
		
		_losingTeamIndex = CompetitiveModeManager.Singleton().GetOtherTeamIndex(winningTeamIndex);

		_camera = CameraHelper.GetGuesserCamera();
        
		// The launch reads the scale, team, shake settings and camera stored above, so they are
		// set before this delayed call.
		DOTweenInvoke( DoBeginSequence, delay );
	}
 
	 /// <summary>
	 /// Called by the owner each frame; it does nothing until ActivateCameraFollow sets
	 /// _followColumn, and stops again once the column tween completes.
	 /// </summary>
	 public void UpdateSequence( float deltaTime )
	 {
	 	if( _followColumn )
	 	{
	 		UpdateCameraFollow( deltaTime );
	 	}
	 }

	// Internal Methods
	
	protected void DoBeginSequence()
	{
		LaunchTheColumn();
	}
	
	protected void LaunchTheColumn()
	{
		// The sky takes the winning team's color before the column shoots into it.
		_skyImage.color = _roundOverScale.team.teamColor;
		
		AudioManager.Singleton().music.StopMusic();
		AudioManager.Singleton().competitiveMode.ScaleLaunch();
        
		CenterTheSky();

		// The shake uses the current camera position as its center, so it starts from wherever the
		// camera is at launch.
		CameraShaker.ShakeCamera(_displayType, _shakeSettings, takeCurrentPosAsCenter: true);
        
		_roundOverScale.SpawnMoreColumnChunks(_numColumnChunksToSpawnWhenShootingThroughSky);
        
		// Float position up.
		WrapInSequenceAndRegister( _roundOverScale.GetColumn().DOAnchorPosY( _moveColumnToPosY, _moveColumnTime, false ).SetEase( _moveColumnEase ).OnComplete( HandleColumnLaunchComplete ) );
        
		// Start the Camera Follow.
		DOTweenInvoke( ActivateCameraFollow, _delayBetweenColumnLaunchAndCameraFollow );
        
		// Hit the Woosh
		GrandWoosh();
        
		// Zoom Out the Camera 
		ZoomCamera();
	}
	
	protected void CenterTheSky()
	{
		// Only x comes from the scale, so the sky lines up horizontally with the column and keeps
		// its own y.
		Vector2 skyAnchoredPos = _skyContainer.anchoredPosition;
		skyAnchoredPos.x = _roundOverScale.rectTransform.anchoredPosition.x;
		_skyContainer.anchoredPosition = skyAnchoredPos;
	}

	/// <summary>
	/// Same x that CenterTheSky copies onto the sky container.
	/// </summary>
	public float GetCenteredXPos()
	{
		return _roundOverScale.rectTransform.anchoredPosition.x;
	}

	protected void GrandWoosh()
	{
		_grandWoosh.DOAnchorPosY( _moveWooshToPosY, _moveWooshTime ).SetEase( _moveWooshEase );
	}
	
	protected void ActivateCameraFollow()
	{
		// The apotheosis loop starts with following and is stopped in HandleColumnLaunchComplete;
		// both calls pass this instance.
		AudioManager.Singleton().competitiveMode.ScaleApotheosisLoop(this);
		
		SetCameraFollowActive( true );
  
		// clear the scores 
		_roundOverScale.ClearScoreOnAllColumnChunks();
        
		// Reactivate the line if necessary.
		_roundOverScale.ReactivateDisabledDot();
	}

	/// <summary>
	/// Runs when the column tween ends: stops the loop, plays the arrival sound, stops following,
	/// which snaps the camera onto the column, then shakes from that snapped position.
	/// </summary>
	protected void HandleColumnLaunchComplete()
	{
		AudioManager.Singleton().competitiveMode.StopScaleApotheosisLoop(this);

		AudioManager.Singleton().competitiveMode.ArriveInTheSky();
		
		SetCameraFollowActive( false );
		CameraShaker.ShakeCamera(_displayType, _shakeSettings, takeCurrentPosAsCenter: true);
	}

	/// <summary>
	/// Both zooms are registered at once and are spaced only by their own delays. Emoji replacement
	/// is reached only through the second zoom's completion callback, so with _doSecondZoom off the
	/// emojis are not swapped and OnVictorySequenceComplete is not invoked.
	/// </summary>
	protected void ZoomCamera()
	{
		if( _doFirstZoom )
		{
			WrapInSequenceAndRegister(UIManager.Doubleton(_displayType).cameraMover.TweenCameraZ( _zoomOutDistance, _zoomOutTime, _zoomOutEase, _zoomOutDelay ) );
		}

		if( _doSecondZoom )
		{
			WrapInSequenceAndRegister(UIManager.Doubleton(_displayType).cameraMover.TweenCameraZ( _secondZoomDistance, _secondZoomTime, _secondZoomEase, _secondZoomDelay, HandleSecondZoomComplete ) );
		}
	}

	protected void HandleSecondZoomComplete()
	{
		DOTweenInvoke( ReplaceCloudEmojis, _delayBetweenReachSkyAndReplaceEmojis );
	}
	
	protected void ReplaceCloudEmojis()
	{
		DoReplaceCloudEmojisSequence();
	}

	protected void DoReplaceCloudEmojisSequence()
	{
		// Winners are paired with clouds by index: with 4 clouds and 2 players, clouds 0 and 1 get
		// player photos and clouds 2 and 3 get the team emoji.
		List<int> playerIDs = CompetitiveModeManager.Singleton().GetTeamPlayerIDs(_winningTeamIndex );
		ReadOnlyCollection<PlayerData> players = PlayerDataManager.Singleton().GetPlayerDataListFromPlayerIDList(GameMode.Competitive, playerIDs );

		Sequence sequence = DOTween.Sequence();

		for( int i = 0; i < _cloudEmojis.Count; ++i )
		{
			// Declared inside the loop, so each appended callback captures its own cloud and
			// player instead of the last iteration's values.
			PlayerData winnerPlayerData = null;
			CloudEmojiDisplay cloudEmojiDisplay = _cloudEmojis[i];
			
			if( i < players.Count )
			{
				winnerPlayerData = players[i];
			}
			
			sequence.AppendCallback( () =>
			{
				ReplaceSingleCloudEmoji( cloudEmojiDisplay, winnerPlayerData );
			});
			
			// There is no interval after the last cloud; the sky swap follows with its own
			// interval instead.
			if( i < _cloudEmojis.Count - 1 )
			{	
				sequence.AppendInterval( _replaceCloudEmojiInterval );
			}
		}

		sequence.AppendInvoke( ReplaceSkyEmoji, _replaceSkyEmojiInterval ).Register( this );
	}

	protected void ReplaceSingleCloudEmoji( CloudEmojiDisplay cloudEmojiDisplay, PlayerData playerData )
	{
		AudioManager.Singleton().competitiveMode.ReplaceCloudemoji();

		// Null when there are fewer winning players than clouds.
		if( playerData != null )
		{
			cloudEmojiDisplay.SetPlayerPhotoDisplay(playerData, _displayType, _roundOverScale.team);
		}
		else
		{
			cloudEmojiDisplay.SetEmoji( _roundOverScale.team.teamEmoji );
		}
		
		CameraShaker.ShakeCamera(_displayType, _replaceCloudEmojiShakeSettings, takeCurrentPosAsCenter: true);
	}

	protected void ReplaceSkyEmoji()
	{
		AudioManager.Singleton().competitiveMode.ReplaceSkyEmoji();
		
		_bigSkyEmoji.sprite = _roundOverScale.team.teamEmoji;
		
		CameraShaker.ShakeCamera(_displayType, _replaceSkyEmojiShakeSettings, takeCurrentPosAsCenter: true);

		DOTweenInvoke( CompleteSequence, _delayAtEndOfSequence );
	}
	
	protected void CompleteSequence()
	{
		OnVictorySequenceComplete.Invoke();
	}
	
	//  Camera Shake
	protected void SetCameraFollowActive( bool active )
	{
		// Turning follow off snaps the camera straight onto the column plus offset with no jitter,
		// so its resting place doesn't depend on the last noise sample.
		_followColumn = active;
		if( !active )
		{
			SnapCameraFollow();
		}
	}

	protected void SetCameraShakingActive( bool active )
	{
		_shaking = active;
	}

	protected void UpdateCameraFollow( float deltaTime )
	{
		if( !_cameraFollowStarted )
		{
			_cameraFollowStarted = true;
			_cameraFollowCurrentTruePos = _originalCameraPos = _camera.transform.position;
		}

		// PerlinNoise returns about 0 to 1, which is mapped to -1..1 and scaled; a sample of 0.75
		// with intensity 0.6 gives 0.3. The y axis samples row 100, so its noise differs from x.
		_cameraFollowCurrentPerlinDisplacement.x = (Mathf.PerlinNoise( Time.time * _xSpeed, 0 ) * 2 - 1 ) * _xIntensity;
		_cameraFollowCurrentPerlinDisplacement.y = (Mathf.PerlinNoise( Time.time * _ySpeed, 100 ) * 2 - 1 ) * _yIntensity;
		
		// In a rotated portrait canvas the screen axes are swapped, so the vertical rate drives
		// world x and the horizontal rate drives world y.
		if( CanvasIsLandscape() )
		{
			_cameraFollowCurrentTruePos.x = Mathf.Lerp( _cameraFollowCurrentTruePos.x, _roundOverScale.GetColumn().position.x, _horizontalLerpRate * Time.deltaTime );
			_cameraFollowCurrentTruePos.y = Mathf.Lerp( _cameraFollowCurrentTruePos.y, _roundOverScale.GetColumn().position.y, _verticalLerpRate * Time.deltaTime );
		}
		else
		{
			_cameraFollowCurrentTruePos.x = Mathf.Lerp( _cameraFollowCurrentTruePos.x, _roundOverScale.GetColumn().position.x, _verticalLerpRate * Time.deltaTime );
			_cameraFollowCurrentTruePos.y = Mathf.Lerp( _cameraFollowCurrentTruePos.y, _roundOverScale.GetColumn().position.y, _horizontalLerpRate * Time.deltaTime );
		}
		
		Vector3 cameraPos = _cameraFollowCurrentTruePos;
		
		// The displacement's x is the screen-horizontal jitter and its y the screen-vertical
		// jitter; in a rotated canvas each lands on the other world axis.
		if( _shaking )
		{
			if( _randomX )
			{
				if( CanvasIsLandscape() )
				{
					cameraPos.x = _cameraFollowCurrentTruePos.x + _cameraFollowCurrentPerlinDisplacement.x;
				}
				else
				{
					cameraPos.y = _cameraFollowCurrentTruePos.y + _cameraFollowCurrentPerlinDisplacement.x;
				}
			}
			if( _randomY )
			{
				if( CanvasIsLandscape() )
				{
					cameraPos.y = _cameraFollowCurrentTruePos.y + _cameraFollowCurrentPerlinDisplacement.y;
				}
				else
				{
					cameraPos.x = _cameraFollowCurrentTruePos.x + _cameraFollowCurrentPerlinDisplacement.y;
				}
			}
		}
		
		if( CanvasIsLandscape() )
		{
			cameraPos.y += _cameraFollowYOffset;
		}
		else
		{
			cameraPos.x += _cameraFollowXOffsetForFlippedCanvas;
		}
			
		UIManager.Doubleton(_displayType).cameraMover.SetCameraPos( _camera, cameraPos, true );
	}

	protected bool CanvasIsLandscape()
	{
		// Landscape here means this display and device role are not showing a portrait layout
		// rotated to landscape.
		return !UIManager.PortraitRotatedToLandscape(_displayType, ScreenFlowStateMachine.Doubleton(_displayType).deviceRole);
	}

	protected void SnapCameraFollow()
	{
		// Starts from the smoothed position only to keep its z; x and y are replaced by the column
		// position plus the offset for the current orientation.
		Vector3 cameraPos = _cameraFollowCurrentTruePos;

		if( CanvasIsLandscape() )
		{
			cameraPos.x = _roundOverScale.GetColumn().position.x;
			cameraPos.y = _roundOverScale.GetColumn().position.y + _cameraFollowYOffset;
		}
		else
		{
			cameraPos.x = _roundOverScale.GetColumn().position.x + _cameraFollowXOffsetForFlippedCanvas;
			cameraPos.y = _roundOverScale.GetColumn().position.y;
		}

		UIManager.Doubleton(_displayType).cameraMover.SetCameraPos( _camera, cameraPos, true );
	}

	protected void OnDestroy()
	{
		// Puts the camera back where it was on the first follow frame.
		if( _camera != null )
		{
			_camera.transform.position = _originalCameraPos;
		}
	}
}
