// Stand-in for Google.Cast.RemoteDisplay (Google Cast Remote Display plugin): one receiver on the network; a session is a second display in this process.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Google.Cast.RemoteDisplay
{
    public enum CastRemoteDisplayResolution
    {
        Resolution480,
        Resolution600,
        Resolution720,
        Resolution1080
    }

    public enum CastRemoteDisplayFrameRate
    {
        Rate15fps,
        Rate24fps,
        Rate25fps,
        Rate30fps,
        Rate60fps
    }

    public enum CastRemoteDisplayTargetDelay
    {
        Delay1,
        Delay2,
        Delay3,
        Delay4
    }

    public enum CastErrorCode
    {
        RemoteDisplayUnsupported,
        GooglePlayServicesUpdateRequired,
        MalformedDeviceData,
        RemoteDiplaySessionConfigurationRejected,
        DeviceNotFound
    }

    [Serializable]
    public class CastRemoteDisplayConfiguration
    {
        public CastRemoteDisplayResolution Resolution = CastRemoteDisplayResolution.Resolution720;
        public CastRemoteDisplayFrameRate FrameRate = CastRemoteDisplayFrameRate.Rate30fps;
        public CastRemoteDisplayTargetDelay TargetDelay = CastRemoteDisplayTargetDelay.Delay2;
    }

    public class CastDevice
    {
        internal CastDevice(string deviceId, string deviceName)
        {
            DeviceId = deviceId;
            DeviceName = deviceName;
        }

        public string DeviceId { get; }
        public string DeviceName { get; }
    }

    public class CastError
    {
        internal CastError(CastErrorCode errorCode, string message)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public CastErrorCode ErrorCode { get; }
        public string Message { get; }
    }

    [Serializable]
    public class CastRemoteDisplayEvent : UnityEvent<CastRemoteDisplayManager>
    {
    }

    public class CastRemoteDisplayManager : MonoBehaviour
    {
        private static CastRemoteDisplayManager _instance;
        private static readonly CastDevice Receiver = new CastDevice("stand-in-receiver-1", "Living Room TV");

        public CastRemoteDisplayEvent CastDevicesUpdatedEvent = new CastRemoteDisplayEvent();
        public CastRemoteDisplayEvent RemoteDisplaySessionStartEvent = new CastRemoteDisplayEvent();
        public CastRemoteDisplayEvent RemoteDisplaySessionEndEvent = new CastRemoteDisplayEvent();
        public CastRemoteDisplayEvent RemoteDisplayErrorEvent = new CastRemoteDisplayEvent();

        [SerializeField] private Camera remoteDisplayCamera;
        /// <summary>
        /// This stub keeps the listener but never uses it, so no audio reaches the receiver, unlike
        /// the real plugin, which casts the sound this listener hears.
        /// </summary>
        [SerializeField] private AudioListener remoteAudioListener;
        [SerializeField] private CastRemoteDisplayConfiguration configuration = new CastRemoteDisplayConfiguration();

        private readonly List<CastDevice> _devices = new List<CastDevice>();
        private int _awakeFrame;
        private string _pendingDeviceId;
        private int _requestFrame;
        private bool _sessionActive;
        private bool _endPending;
        private CastError _lastError;

        public static CastRemoteDisplayManager GetInstance()
        {
            return _instance == null ? null : _instance;
        }

        public Camera RemoteDisplayCamera
        {
            get { return remoteDisplayCamera; }
            set { remoteDisplayCamera = value; }
        }

        public AudioListener RemoteAudioListener
        {
            get { return remoteAudioListener; }
            set { remoteAudioListener = value; }
        }

        public CastRemoteDisplayConfiguration Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        public IList<CastDevice> GetCastDevices()
        {
            return _devices.AsReadOnly();
        }

        public CastError GetLastError()
        {
            return _lastError;
        }

        // The session (or the error) follows on a later frame.
        public void SelectCastDevice(string deviceId)
        {
            _pendingDeviceId = deviceId;
            _requestFrame = Time.frameCount;
        }

        // Ends the session, or cancels one being started; the end event follows on a later frame.
        public void StopRemoteDisplaySession()
        {
            _pendingDeviceId = null;
            if (_sessionActive)
            {
                _sessionActive = false;
                _endPending = true;
                _requestFrame = Time.frameCount;
                Display.SetDisplayCount(1);
            }
        }

        protected virtual void Awake()
        {
            _instance = this;
            _awakeFrame = Time.frameCount;
        }

        // Discovery finds the receiver on the first frame after this manager woke; in the editor, only while the
        // simulator is in the scene.
        protected virtual void Update()
        {
            if (_devices.Count == 0 && Time.frameCount > _awakeFrame && (!Application.isEditor || FindObjectOfType<Internal.CastRemoteDisplaySimulator>() != null))
            {
                _devices.Add(Receiver);
                CastDevicesUpdatedEvent.Invoke(this);
            }
            if (Time.frameCount == _requestFrame)
            {
                return;
            }
            if (_endPending)
            {
                _endPending = false;
                Debug.Log("[Cast] remote display session ended");
                RemoteDisplaySessionEndEvent.Invoke(this);
            }
            if (_pendingDeviceId != null)
            {
                string deviceId = _pendingDeviceId;
                _pendingDeviceId = null;
                StartSession(deviceId);
            }
        }

        protected virtual void OnDisable()
        {
            if (_sessionActive)
            {
                _sessionActive = false;
                Display.SetDisplayCount(1);
            }
        }

        private void StartSession(string deviceId)
        {
            if (!_devices.Exists(d => d.DeviceId == deviceId))
            {
                _lastError = new CastError(CastErrorCode.DeviceNotFound, "No cast device with id " + deviceId);
                RemoteDisplayErrorEvent.Invoke(this);
                return;
            }
            if (remoteDisplayCamera == null)
            {
                GameObject cameraObject = new GameObject("RemoteDisplayCamera");
                cameraObject.transform.SetParent(transform, false);
                remoteDisplayCamera = cameraObject.AddComponent<Camera>();
                remoteDisplayCamera.enabled = false;
            }
            _sessionActive = true;
            Display.SetDisplayCount(2);
            // The receiver shows what this camera sees.
            remoteDisplayCamera.SetTargetBuffers(Display.displays[1].colorBuffer, Display.displays[1].depthBuffer);
            // The resolution, frame rate and delay are only logged in this stub and never size or
            // pace the second display, unlike the real plugin, which streams to the receiver with
            // these settings.
            Debug.Log(string.Format("[Cast] remote display session on {0}: {1} {2} {3}", Receiver.DeviceName, configuration.Resolution, configuration.FrameRate, configuration.TargetDelay));
            RemoteDisplaySessionStartEvent.Invoke(this);
        }
    }
}
