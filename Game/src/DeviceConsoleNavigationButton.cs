/*
 * A navigation button that, while the game runs, hides itself when there is no window manager or
 * when the debug config turns the device console off, and otherwise pops up the console window on
 * click.
 */
using UnityEngine;
using Ixverix.DeviceConsole;

public class DeviceConsoleNavigationButton : NavigationButton {
    protected override void Awake() {
        base.Awake();

        if (Application.isPlaying) {
            if (UIWindowMgr.Instance == null)
            {
                this.gameObject.SetActive(false);
            }
            else if (!DebugConfig.Singleton().GetEnableDeviceConsole())
            {
                this.gameObject.SetActive(false);
            }

            // The listener is added even after the object was just deactivated, so the click
            // handler is already bound if the button is shown again later.
            this.onClick.AddListener(OpenDeviceConsole);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        this.onClick.RemoveAllListeners();
    }

    protected void OpenDeviceConsole() {
        // Repeated clicks do nothing while the console window is already visible.
        if (WindowConsole.isVisible) {
            return;
        }

        UIWindowMgr.Instance.PopUpWindow(UIWindow.Id.Console);
    }
}
