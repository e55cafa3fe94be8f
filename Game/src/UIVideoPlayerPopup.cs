using UnityEngine;
using UnityEngine.Video;

public class UIVideoPlayerPopup : UIVideoPopup
{
    [Header("References")]
    public VideoPlayer videoPlayer;
    public string videoNameMP4;
    public string videoNameWebm;

    [Header("Settings")]
    [SerializeField] protected float _delayBeforeVideoCanBePaused;

    protected bool _goToConnectionScreenWhenSkipped;
    protected float _delayCounter;
    protected bool _videoCanBePaused;

    protected override void Awake()
    {
        base.Awake();

        // Defaults to the MP4 under StreamingAssets; only Linux editor and Linux player switch to
        // the WebM name.
        string videoURL = Application.streamingAssetsPath + "/" + videoNameMP4;

        if (Application.platform == RuntimePlatform.LinuxEditor)
        {
            // The Linux editor reads from the project's Assets folder rather than StreamingAssets,
            // so the WebM must sit under BuildFiles/Linux there.
            videoURL = Application.dataPath + "/BuildFiles/Linux/" + videoNameWebm;
        }
        else if (Application.platform == RuntimePlatform.LinuxPlayer)
        {
            videoURL = Application.streamingAssetsPath + "/" + videoNameWebm;
        }

        videoPlayer.source = VideoSource.Url;
        videoPlayer.url = videoURL;
    }

    protected override void HandlePauseVideoButtonPressed()
    {
        // Presses before the delay has elapsed are ignored silently, with no prompt and no message
        // to the paired device.
        if (_videoCanBePaused)
        {
            base.HandlePauseVideoButtonPressed();

            PushPauseVideoPopup();

            if (SOLBEZO.IsNetworkLayerActive())
            {
                SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallPushGameStatePauseMenuFeedback();
            }
        }
    }

    public override void UpdateScreen(float deltaTime)
    {
        base.UpdateScreen(deltaTime);

        if (_videoCanBePaused == false)
        {
            _delayCounter += deltaTime;

            // With a delay of zero or less, pausing is enabled on the first update.
            if (_delayCounter >= _delayBeforeVideoCanBePaused)
            {
                _videoCanBePaused = true;
            }
        }
    }

    public void SetGoToConnectionScreenWhenSkipped(bool goToConnectionScreenWhenSkipped)
    {
        _goToConnectionScreenWhenSkipped = goToConnectionScreenWhenSkipped;
    }

    protected override bool NeedsScrim()
    {
        return true;
    }

    protected override void SkipOKSelected()
    {
        // When set, skipping replaces the whole state stack with the connection screen instead of
        // popping the prompt and the video.
        if (_goToConnectionScreenWhenSkipped)
        {
            GeneralConfig.Singleton().GetBoolPrefInfo(GeneralConfig.EmojiCharadesBoolPref.TutorialVideoWatched).SetValue(true);
            ScreenFlowStateMachine.Doubleton(_displayType).SetState(new ScreenFlowStateConnection());
        }
        else
        {
            base.SkipOKSelected();
        }
    }
}
