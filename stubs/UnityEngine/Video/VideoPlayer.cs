// Stand-in for UnityEngine.Video.VideoPlayer, VideoClip and VideoSource (Unity video): no pictures; a clip or url "plays" for StandIn.VideoSettings.LengthSeconds on the unscaled clock.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }

    public sealed class VideoClip : Object
    {
        internal VideoClip() { }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public VideoSource source = VideoSource.VideoClip;
        public string url;
        public VideoClip clip;
        public bool isLooping;
        public bool playOnAwake = true;
        public RenderTexture targetTexture;

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        bool _preparing, _prepared;
        int _prepareFrame;
        float _time;

        public bool isPlaying { get; private set; }

        // Preparation finishes on a later frame: an error with nothing to play, else prepareCompleted.
        public void Prepare()
        {
            if (_prepared || _preparing)
            {
                return;
            }
            _preparing = true;
            _prepareFrame = Time.frameCount;
            VideoPlayerDriver.Register(this);
        }

        public void Play()
        {
            Prepare();
            isPlaying = true;
        }

        public void Pause() { isPlaying = false; }

        // As in Unity, a player with playOnAwake starts when it is enabled.
        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Stop()
        {
            isPlaying = false;
            _prepared = false;
            _preparing = false;
            _time = 0f;
        }

        internal void Tick(float deltaTime)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (_preparing && Time.frameCount > _prepareFrame)
            {
                _preparing = false;
                // This stub accepts a clip or a url whatever the source is set to, whereas Unity
                // prepares only the one that its source names.
                if (string.IsNullOrEmpty(url) && clip == null)
                {
                    isPlaying = false;
                    errorReceived?.Invoke(this, "VideoPlayer has nothing to play: no " + (source == VideoSource.Url ? "url" : "clip"));
                    return;
                }
                _prepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (!isPlaying || !_prepared)
            {
                return;
            }
            _time += deltaTime;
            if (_time >= VideoSettings.LengthSeconds)
            {
                // Unlike a real clip, every clip and url here lasts the same fixed time.
                _time = isLooping ? _time % VideoSettings.LengthSeconds : 0f;
                isPlaying = isLooping;
                loopPointReached?.Invoke(this);
            }
        }
    }

    // Hidden DontDestroyOnLoad object whose Update advances every VideoPlayer asked to prepare or play.
    internal sealed class VideoPlayerDriver : MonoBehaviour
    {
        static VideoPlayerDriver s_instance;
        readonly List<VideoPlayer> _players = new List<VideoPlayer>();
        float _lastTime;

        internal static void Register(VideoPlayer player)
        {
            if (s_instance == null)
            {
                GameObject go = new GameObject("[VideoPlayerDriver]");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<VideoPlayerDriver>();
                s_instance._lastTime = Time.unscaledTime;
            }
            if (!s_instance._players.Contains(player))
            {
                s_instance._players.Add(player);
            }
        }

        void Update()
        {
            float dt = Time.unscaledTime - _lastTime;
            _lastTime = Time.unscaledTime;
            _players.RemoveAll(p => p == null);
            foreach (VideoPlayer p in _players.ToArray())
            {
                p.Tick(dt);
            }
        }
    }
}
