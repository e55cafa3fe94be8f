/*
 * Turns a horizontal ScrollRect into a carousel of player photo tabs that settles on the photo
 * nearest the viewport centre. Awake empties the content, spawns one tab per player record (or
 * three placeholder records when no PlayerDataManager exists) and parents them under the content.
 * Drag callbacks flip a shared "player is controlling" flag. Each LateUpdate, once the player has
 * let go and inertia has slowed below a threshold, it picks the nearest tab, turns its list index
 * into a normalized scroll goal, and then eases the scroll position there over autoCenterTime. The
 * centred flag stops further re-centring until the next drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using TMPro;

public class StickerPlacementScrollRect : ScrollRect {

    public PlayerPhotoStickerPlacementTyper playerPhotoStickerPlacementPrefab;

    /// <summary>
    /// Horizontal scroll speed below which inertia counts as finished and auto-centring may start.
    /// </summary>
    public float autoCenterVelocityThreshold = 50;
    public float autoCenterTime = 0.5f;

	/// <summary>
	/// Spawn order, which sets each tab's index and so its normalized scroll position.
	/// </summary>
	protected List<PlayerPhotoStickerPlacementTyper> _playerPhotos = new List<PlayerPhotoStickerPlacementTyper>();
	protected bool _playerControllingScroll = false;
	/// <summary>
	/// Set when a lerp finishes, which blocks both LateUpdate branches until a new drag clears it.
	/// </summary>
	protected bool _centeredOnNearest = false;
	/// <summary>
	/// Non-null while a lerp is running; LateUpdate uses it to decide whether to start or keep
	/// easing.
	/// </summary>
	protected PlayerPhotoStickerPlacementTyper _photoToLerpTo;

	// Variables to hold lerp data
	float _lerpGoal;
	float _lerpStart;
	float _lerpPercent;
	float _lerpElapsed;
	float _lerpTime;

	public override void OnBeginDrag (PointerEventData eventData) {
		base.OnBeginDrag (eventData);

        HandlePlayerStartControllingScroll();
	}

	public override void OnDrag (PointerEventData eventData) {
		base.OnDrag (eventData);
	}

	public override void OnEndDrag (PointerEventData eventData) {
		base.OnEndDrag (eventData);

		HandlePlayerStopControllingScroll();
	}

	protected override void Awake () {
		if (Application.isPlaying) {
			// Clearing runs before spawning so that only freshly spawned tabs sit under the
			// content.
			ClearContent ();
			SpawnPlayerPhotos ();
			onValueChanged.AddListener (ScrollValueChanged);

			Debug.LogError ("NOTE THIS CLASS IS INCOMPLETE! IT NEEDS HEAVY MODIFICATIONS BEFORE IT WILL BE FULLY FUNCTIONAL FOR GAMEPLAY");
		}

		base.Awake ();
	}

	protected override void OnDestroy () {
		if (Application.isPlaying) {
			onValueChanged.RemoveAllListeners ();
		}
		base.OnDestroy ();
	}

	protected void HandlePlayerStartControllingScroll () {
		if (!_playerControllingScroll) {
			_playerControllingScroll = true;
			_centeredOnNearest = false;
			_photoToLerpTo = null;
		}
	}

	/// <summary>
	/// Clearing _centeredOnNearest here lets LateUpdate re-centre once the release inertia has died
	/// down.
	/// </summary>
	protected void HandlePlayerStopControllingScroll () {
		if (_playerControllingScroll) {
			_playerControllingScroll = false;
            _centeredOnNearest = false;
        }
    }

	protected void TriggerScrollToNearest () {
		_photoToLerpTo = GetPlayerPhotoNearestCenter ();

		// A tab's list index maps evenly onto 0..1, so with 5 photos and the nearest at index 3
		// the goal is 3 / 4 = 0.75. With one photo or none the goal is 0.
		float normalizedPosition = _playerPhotos.Count > 1 ? _playerPhotos.IndexOf(_photoToLerpTo) / (float) (_playerPhotos.Count - 1f) : 0f;

		ScrollToHorizontalNormalizedPosition (normalizedPosition);
	}

	private void UpdateLerpToGoalPosition (float deltaTime) {
		// If _lerpTime is 0, 0/0 gives NaN, the comparison is false, and the else branch snaps
		// straight to the goal.
		if (_lerpElapsed / _lerpTime < 1f) {
			_lerpPercent = _lerpElapsed / _lerpTime;
			// Smooth step twice over
			_lerpPercent = (_lerpPercent) * (_lerpPercent) * (_lerpPercent) * (_lerpPercent * (_lerpPercent * 6.0f - 15.0f) + 10.0f);

			horizontalNormalizedPosition = Mathf.Lerp (_lerpStart, _lerpGoal, _lerpPercent);
			_lerpElapsed += deltaTime;
		} else {
			// The last frame snaps exactly onto the goal, so rounding in the eased curve never
			// leaves the view slightly off centre.
			_lerpElapsed = 0;

			horizontalNormalizedPosition = _lerpGoal;
			_photoToLerpTo = null;
            _centeredOnNearest = true;
        }
	}

	public void ScrollToHorizontalNormalizedPosition (float normalizedPosition) {
		_lerpGoal = normalizedPosition;
		_lerpElapsed = 0;
        // The start is taken from the current position, so a goal set in mid-scroll eases from
        // wherever the view is.
        _lerpStart = horizontalNormalizedPosition;

        _lerpTime = autoCenterTime;
	}

	protected override void LateUpdate () {
		base.LateUpdate ();

		if (Application.isPlaying) {
            //below we handle transitioning to reward photo scroll area when scrolling is finished
            if (!_playerControllingScroll && _photoToLerpTo == null && !_centeredOnNearest) {
                if (Mathf.Abs(velocity.x) < autoCenterVelocityThreshold)
                    {
                        // Returning here means easing starts on the next frame, after
                        // _photoToLerpTo and the lerp fields have been set.
                        TriggerScrollToNearest ();
                        return;
                    }
            }
            //below we handle lerping ourselves to the reward photos once we hand off control
            if (!_playerControllingScroll && _photoToLerpTo != null && !_centeredOnNearest) {
                UpdateLerpToGoalPosition (Time.deltaTime);
            }
        }
	}

	protected PlayerPhotoStickerPlacementTyper GetPlayerPhotoNearestCenter () {
		PlayerPhotoStickerPlacementTyper nearestPhoto = null;
		// Comparison is done in world space: the viewport's centre is converted, and each tab's
		// world x is measured against it.
		float centerX = viewRect.TransformPoint (viewRect.rect.center).x;
		for (int i = 0; i < _playerPhotos.Count; i++) {
			if (nearestPhoto == null) {
				nearestPhoto = _playerPhotos [i];
			} else if (Mathf.Abs (nearestPhoto.rectTransform.position.x - centerX) > Mathf.Abs (_playerPhotos [i].rectTransform.position.x - centerX)) {
				nearestPhoto = _playerPhotos [i];
			}
		}
		return nearestPhoto;
	}

	public void ScrollValueChanged (Vector2 position) {
	}
		
	protected void ClearContent () {
		if (content != null) {
			// GetComponentsInChildren also returns the content's own transform (including inactive
			// children), which is why it is skipped below.
			Transform[] child = content.GetComponentsInChildren<Transform>(true);
			for (int i = 0; i < child.Length; i++) {
				if (child [i] != content.transform) {
					Destroy (child [i].gameObject);
				}
			}
			child = null;
		}
	}

	protected void SpawnPlayerPhotos() {
		if (PlayerDataManager.Singleton () != null) {
			for (int i = 0; i < PlayerDataManager.Singleton ().GetPlayerDataReadOnlyCollection (ModeManager.Singleton ().currentMode).Count; i++) {
				SpawnPlayerPhoto (PlayerDataManager.Singleton ().GetPlayerDataReadOnlyCollection (ModeManager.Singleton ().currentMode) [i]);
			}
		} else {
			Debug.LogWarning ("No Singleton instance of PlayerDataManager. Spawning Testing Prefabs.");
			for (int i = 0; i < 3; i++) {
				// Placeholder records each get sticker 0, so a tab can show something without real
				// player data.
				PlayerData data = new PlayerData (null, 0, i, default(System.DateTime), -1);
				data.AcquireSticker (0);
				SpawnPlayerPhoto (data);
			}
		}
	}

	protected void SpawnPlayerPhoto (PlayerData playerData) {
        // Spawn tab
        PlayerPhotoStickerPlacementTyper pp = Instantiate(playerPhotoStickerPlacementPrefab);

        // Orientation stuff
        pp.Init(playerData, SOLBEZODisplayType.Primary);
        // With worldPositionStays false the tab keeps its prefab local layout under the content.
        pp.rectTransform.SetParent (content, false);

		pp.name = "PlayerPhoto (ID: " + playerData.playerID + ")";
		_playerPhotos.Add (pp);
	}
}
