/*
 * Device-console bootstrap that survives scene loads and, on Start, initializes the window manager
 * with its settings and opens the detector window.
 */
using UnityEngine;

namespace Ixverix.DeviceConsole
{
    public class DC : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            UIWindowMgr.Instance.Init(DCSettings.Instance);
            UIWindowMgr.Instance.PopUpWindow(UIWindow.Id.Detector);
        }
    }
}
