// Stand-in for IOSVolumeManagerPlugin (native iOS volume/mute-switch/AirPlay plugin): its state and events; no hardware buttons or mute switch here, so no event fires.
using UnityEngine;
using UnityEngine.Events;

public class IOSVolumeManagerPlugin : MonoBehaviour
{
    [System.Serializable]
    public class BoolEvent : UnityEvent<bool>
    {
    }

    private static IOSVolumeManagerPlugin _singleton;

    public UnityEvent onVolumeUpPressed = new UnityEvent();
    public UnityEvent onVolumeDownPressed = new UnityEvent();
    public BoolEvent onMuteSwitchChanged = new BoolEvent();
    public BoolEvent onAirplayAvailabilityChanged = new BoolEvent();

    private bool _overrideMuteSwitch;

    public static IOSVolumeManagerPlugin Singleton()
    {
        if (_singleton == null)
        {
            GameObject go = new GameObject("IOSVolumeManagerPlugin");
            DontDestroyOnLoad(go);
            _singleton = go.AddComponent<IOSVolumeManagerPlugin>();
        }
        return _singleton;
    }

    // The mute switch is off.
    public bool isMuted
    {
        get { return false; }
    }

    // Whether audio plays even with the mute switch on.
    public void SetOverrideMuteSwitch(bool overrideMuteSwitch)
    {
        _overrideMuteSwitch = overrideMuteSwitch;
    }
}
