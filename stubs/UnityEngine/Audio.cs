// Stand-in for UnityEngine.AudioSource, AudioClip, AudioListener and AudioLowPassFilter (Unity engine): no sound; a source reports playing for its clip's length.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// Clips here carry only a length; Unity's also have samples, channels and frequency, and
        /// are made through AudioClip.Create or by loading.
        /// </summary>
        internal AudioClip(float length) { this.length = length; }
        public float length { get; }
    }

    // Audio runs on its own clock in Unity, so the times here are unscaled.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;

        bool _playing, _paused;
        float _start, _pausedAt, _oneShotUntil = float.NegativeInfinity;

        static float Now { get { return Time.unscaledTime; } }

        float Duration(AudioClip c) { return pitch == 0f ? float.PositiveInfinity : c.length / Math.Abs(pitch); }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled)
                {
                    return false;
                }
                bool main = _playing && !_paused && clip != null && (loop || Now - _start < Duration(clip));
                return main || Now < _oneShotUntil;
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            _playing = true;
            _paused = false;
            _start = Now + delay;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && isActiveAndEnabled)
            {
                _oneShotUntil = Math.Max(_oneShotUntil, Now + Duration(clip));
            }
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
            _oneShotUntil = float.NegativeInfinity;
        }

        public void Pause()
        {
            if (_playing && !_paused)
            {
                _paused = true;
                _pausedAt = Now;
            }
        }

        public void UnPause()
        {
            if (_paused)
            {
                _paused = false;
                _start += Now - _pausedAt;
            }
        }

        void OnDisable() { Stop(); }
    }

    public sealed class AudioListener : Behaviour
    {
    }

    public sealed class AudioLowPassFilter : Behaviour
    {
    }
}
