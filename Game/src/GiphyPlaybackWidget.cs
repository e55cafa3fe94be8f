/*
 * Shows a GIF's MP4 in a UI panel that scales in and out with DOTween, using two VideoPlayers as a
 * double buffer. The next clip is prepared on the standby player while the active one may still be
 * showing. BeginVideoDownload loads the standby player, and AnimateIn locks further loads, sizes
 * the panel and, shortly into the scale-in, swaps the two players and plays. A load that arrives
 * while locked is queued and starts once the swap or a killed tween unlocks the players.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class GiphyPlaybackWidget : RectTransformBehaviour
{
	[Header("References")]
	[SerializeField] protected VideoPlayer _videoPlayerA;
	[SerializeField] protected VideoPlayer _videoPlayerB;
	[SerializeField] protected RawImage _videoPlayerAImage;
	[SerializeField] protected RawImage _videoPlayerBImage;
	
	[Header("Animation Values")]
	[SerializeField] protected DOTweenValues _scaleInValues = new DOTweenValues(.5f, Ease.InOutExpo);
	[SerializeField] protected DOTweenValues _scaleOutValues = new DOTweenValues(.5f, Ease.InOutExpo);
	
	protected Sequence _activeTweenSequence = null;

	protected string _cachedVideoURL;
	protected Resolution _cachedGifResolution;

	protected bool _videoLoaded = false;
	public bool videoLoaded
	{ get { return _videoLoaded; } }

	protected VideoPlayer _activeVideoPlayer = null;
	protected VideoPlayer _standbyVideoPlayer = null;
	
	protected RawImage _activeRawImage = null;
	protected RawImage _standbyRawImage = null;

	private readonly float DEFAULT_WIDTH = 880;
	private readonly float MAX_HEIGHT = 1000;

	public bool videoVisible = false;
	protected bool _videosLocked = false;
	/// <summary>
	/// Holds only the latest clip requested while locked; a second request overwrites the first.
	/// </summary>
	protected GifData? _queuedGif = null;

	protected bool ShouldUseVideoPlayers()
	{
		// We have both media players
		return _videoPlayerA != null && _videoPlayerB != null;
	}

	public void OnVideoPrepared(VideoPlayer vPlayer)
	{
		_videoLoaded = true;
	}

	public void OnVideoError(VideoPlayer vPlayer, string msg)
	{
		Debug.LogError("[GIPHY] ERROR: " + msg);
	}

	public bool IsGifOnStandby(string url)
	{
		return url.Equals(_standbyVideoPlayer.url);
	}

	protected void SetVideosLocked(bool locked)
	{
		_videosLocked = locked;
		// Unlocking starts the queued clip on whatever player is standby at that moment.
		if (!locked && _queuedGif != null)
		{
			BeginVideoDownload((GifData)_queuedGif);
			_queuedGif = null;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		SnapToHidden();
		if (ShouldUseVideoPlayers())
		{
			SetVideosLocked(false);
			_videoPlayerA.prepareCompleted += this.OnVideoPrepared;
			_videoPlayerA.errorReceived += this.OnVideoError;
			_videoPlayerB.prepareCompleted += this.OnVideoPrepared;
			_videoPlayerB.errorReceived += this.OnVideoError;
			_activeVideoPlayer = _videoPlayerA;
			_standbyVideoPlayer = _videoPlayerB;
		}
		// The images are assigned even without video players, so the flip in PlayVideo still
		// alternates them.
		_activeRawImage = _videoPlayerAImage;
		_standbyRawImage = _videoPlayerBImage;
	}

	protected void FlipActiveMediaPlayer()
	{
		if (_activeRawImage == _videoPlayerAImage)
		{
			if (ShouldUseVideoPlayers())
			{
				_activeVideoPlayer = _videoPlayerB;
				_standbyVideoPlayer = _videoPlayerA;
			}
			_activeRawImage = _videoPlayerBImage;
			_standbyRawImage = _videoPlayerAImage;
		}
		else
		{
			if (ShouldUseVideoPlayers())
			{
				_activeVideoPlayer = _videoPlayerA;
				_standbyVideoPlayer = _videoPlayerB;
			}
			_activeRawImage = _videoPlayerAImage;
			_standbyRawImage = _videoPlayerBImage;
		}
		// Only the active image stays visible, which hides the standby player while it prepares
		// the next clip.
		_activeRawImage.gameObject.SetActive(true);
		_standbyRawImage.gameObject.SetActive(false);
		SetVideosLocked(false);
	}

	public void SnapToHidden()
	{
		videoVisible = false;
		KillActiveTween();
		rectTransform.localScale = Vector3.zero;
	}

	public void VideoLoadRequested()
	{
		this._videoLoaded = false;
	}

	public void BeginVideoDownload(GifData gifData)
	{
		if (_videosLocked)
		{
			Debug.LogError("[GIPHY] Video downloading before previous video began to play! Queueing instead!");
			_queuedGif = gifData;
			return;
		}
		else
		{
			_queuedGif = null;
		}

		_cachedVideoURL = gifData.urlMp4;
		_cachedGifResolution = new Resolution();
		_cachedGifResolution.width = gifData.width;
		_cachedGifResolution.height = gifData.height;

		if (ShouldUseVideoPlayers())
		{
			if (_standbyVideoPlayer != null)
			{
				// Frees the previous clip's render texture before creating one sized to the new
				// clip.
				DestroyImmediate(_standbyVideoPlayer.targetTexture, true);
			}

			// Create Render Texture with size of GIF
			_standbyVideoPlayer.targetTexture = new RenderTexture(_cachedGifResolution.width, _cachedGifResolution.height, 24, RenderTextureFormat.Default, RenderTextureReadWrite.Default);

			// Assign Render Texture to media player raw image
			_standbyRawImage.texture = _standbyVideoPlayer.targetTexture;

			// Assign URL to video player and have it start preparing
			_standbyVideoPlayer.url = _cachedVideoURL;
			_standbyVideoPlayer.Prepare();
		}
	}

	public Tween AnimateIn()
	{
		KillActiveTween();
		// Loads stay locked until PlayVideo flips the players, so a new clip cannot overwrite the
		// standby player that is about to play.
		SetVideosLocked(true);
		videoVisible = true;

		ScaleToGifSize();

		_activeTweenSequence = DOTween.Sequence();
		_activeTweenSequence.Append(this.rectTransform.DOScale(1, _scaleInValues));
		// Playback starts 0.1 seconds into the scale-in rather than after it finishes.
		_activeTweenSequence.InsertCallback(0.1f, PlayVideo);

		return _activeTweenSequence;
	}

	protected void ScaleToGifSize()
	{
		// Fits the clip within 880 wide by 1000 high while keeping its aspect ratio. A 480x270
		// clip has ratio 0.5625, below 1000/880 ≈ 1.14, so the panel becomes 880x495. A 200x400
		// clip has ratio 2, so the height caps at 1000 and the width becomes 500.
		if ((float)_cachedGifResolution.height / (float)_cachedGifResolution.width <= MAX_HEIGHT / DEFAULT_WIDTH)
		{
			rectTransform.sizeDelta = new Vector2(DEFAULT_WIDTH, (float)_cachedGifResolution.height / (float)_cachedGifResolution.width * DEFAULT_WIDTH);
		}
		else
		{
			rectTransform.sizeDelta = new Vector2((float)_cachedGifResolution.width / (float)_cachedGifResolution.height * MAX_HEIGHT, MAX_HEIGHT);
		}
	}

	protected void PlayVideo()
	{
		FlipActiveMediaPlayer();
		if (ShouldUseVideoPlayers())
		{
			_activeVideoPlayer.Play();
		}
	}

	public Tween AnimateOut()
	{
		_activeTweenSequence = DOTween.Sequence();
		_activeTweenSequence.Append(this.rectTransform.DOScale(0, _scaleOutValues));
		_activeTweenSequence.AppendCallback(this.HandleAnimateOutComplete);
		// The flag turns false at once, while the panel is still scaling down.
		videoVisible = false;
		return _activeTweenSequence;
	}

	protected void HandleAnimateOutComplete()
	{
		if (ShouldUseVideoPlayers())
		{
			// The player stops only after the scale-out finishes, so the clip keeps playing while
			// it shrinks.
			_activeVideoPlayer.Stop();
		}
	}

	protected void KillActiveTween()
	{
		// Killing a tween also unlocks loads, because a killed sequence will not run the PlayVideo
		// callback that would have unlocked them.
		SetVideosLocked(false);
		if (_activeTweenSequence != null)
		{
			_activeTweenSequence.Kill();
			_activeTweenSequence = null;
		}
	}
}
