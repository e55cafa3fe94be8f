using UnityEngine;
using UnityEngine.Video;
using HelperAttributes;
using DG.Tweening;
using UnityEngine.UI;

public class AirplayVideoTutorialWidget : RectTransformBehaviour
{
    #region FIELDS
    #region Serialized
    [Header("References")]
    [SerializeField] protected VideoPlayer _videoPlayer;
    [SerializeField] protected Image _mediaPlayerScrim;

    [Header("General Config")]
    [SerializeField] protected string _iOS10FullTutorialFileName;

    [Header("Scrim")]
    [SerializeField] protected Color _scrimColor;
    [SerializeField] protected DOTweenValues _scrimLightenValues = new DOTweenValues(0.5f, Ease.InOutExpo);
    [SerializeField] protected DOTweenValues _scrimDarkenValues = new DOTweenValues(0.5f, Ease.InOutExpo);
    #endregion
    #region Private / Protected
    // Tweener for turning the scrim on/off
    protected Tweener _scrimTweener;

    /// <summary>
    /// the version used when the iOS version can't be parsed
    /// </summary>
    private const float IOS_10_THRESHOLD = 10.0f;

    /// <summary>
    /// the iOS version as a float number
    /// </summary>
    protected float _iOSVersionFloat;
    #endregion
    #region Editor Preview
    [Header("Editor Simulation")]
    [SerializeField] protected string _editorSimulatedIOSVersion = "9.2.0";
    #endregion
    #endregion
    #region LOCAL STATE
    // The file name that was played that we need to show at some point
    protected string _playingVideoFileName = string.Empty;

    // The incoming / queued video that we'd like to show
    protected string _queuedVideoFileName = string.Empty;
    #endregion
    #region METHODS
    #region Unity Events
    /// <summary>
    /// The scrim starts fully opaque, since the Color constructor without alpha uses 1, and the
    /// first video fades it out.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        CalculateIOSVersion();

        _mediaPlayerScrim.color = new Color(_scrimColor.r, _scrimColor.g, _scrimColor.b);
        _videoPlayer.isLooping = true;
        _videoPlayer.playOnAwake = true;
    }
    #endregion

    #region System
    // we calculate what is the iOS number
    protected void CalculateIOSVersion()
    {
        // Takes the last space-separated token and reads the part before its first dot or comma as
        // the major version. For example "iPhone OS 9.2.0" gives "9.2.0", then "9", then 9. Any
        // string that fails to parse falls back to 10.
        string version = SystemInfo.operatingSystem;
        // now we split the device model to determine the iOS version
        string[] splittedByWhiteSpaces = version.Split(' ');

        // we get the last element which should be the iOS number
        string lastElement = splittedByWhiteSpaces[splittedByWhiteSpaces.Length - 1];

        // now we need to split by dots and indexing the first element
        // this first element is the version of iOS
        string[] iOSSplits = lastElement.Split(new char[] { '.', ',' } );
        string iOSVersionSTring = iOSSplits[0];

        if(!float.TryParse(iOSVersionSTring, out _iOSVersionFloat ))
        {
            _iOSVersionFloat = IOS_10_THRESHOLD;
        }
    }
    #endregion
    #region Public
    // Start the video given the platform
    public void PlayAppropriateVideo() 
    {
        PlayIOS10Tutorial();
    }
    
    // Display the tutorial video
    [ExposeMethodInEditor]
    public void PlayIOS10Tutorial() 
    {
        _queuedVideoFileName = _iOS10FullTutorialFileName;

        ProcessQueuedVideoName();
    }
    
    // clear the video that is playing
    [ExposeMethodInEditor]
    public void Stop() 
    {
        if(_playingVideoFileName != string.Empty)
        {
            _queuedVideoFileName = string.Empty;

            DoFadeOut();
        }
    }

    protected void ProcessQueuedVideoName()
    {
        // With nothing playing, the video starts at once with no darken fade, because the scrim is
        // already dark.
        if(_playingVideoFileName == string.Empty)
        {
            HandleFadeDarkenComplete();
        }
        else if(_playingVideoFileName != _queuedVideoFileName)
        {
            DoFadeOut();
        }
    }

    protected void DoFadeOut()
    {
        if(_scrimTweener != null)
        {
            // false means killed without completing, so the old tween's OnComplete handler does
            // not fire twice.
            _scrimTweener.Kill(false);
        }

        _scrimTweener = _mediaPlayerScrim.DOFade( 1, _scrimDarkenValues )
            .OnComplete( HandleFadeDarkenComplete );
    }

    /// <summary>
    /// Runs when the scrim is fully dark. It swaps in the queued video and then lightens the scrim,
    /// or with nothing queued it stops the current one. The swap happens behind the dark scrim so
    /// the change is hidden.
    /// </summary>
    protected void HandleFadeDarkenComplete()
    {
        if(_queuedVideoFileName != string.Empty)
        {
            if(_playingVideoFileName != string.Empty)
            {
                _videoPlayer.Stop();
            }

            _playingVideoFileName = _queuedVideoFileName;

            _queuedVideoFileName = string.Empty;

            // File names are resolved relative to StreamingAssets.
            _videoPlayer.url = Application.streamingAssetsPath + "/" + _playingVideoFileName;

            _videoPlayer.Play();

            if(_scrimTweener != null)
            {
                _scrimTweener.Kill(false);
            }

            _scrimTweener = _mediaPlayerScrim.DOFade( 0, _scrimLightenValues );
        }
        else if(_playingVideoFileName != string.Empty)
        {
            _playingVideoFileName = string.Empty;
            _videoPlayer.Stop();
        }
    }
    #endregion
    #endregion
}
