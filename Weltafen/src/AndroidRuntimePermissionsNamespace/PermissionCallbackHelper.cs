/*
 * Defers one action to Unity's main thread: CallOnMainThread stores it in a single slot, the next
 * Update runs it once, and the helper's GameObject survives scene loads.
 */
using UnityEngine;

namespace AndroidRuntimePermissionsNamespace
{
    public class PermissionCallbackHelper : MonoBehaviour
    {
        private System.Action mainThreadAction;

        private void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
        }

        private void Update()
        {
            if (this.mainThreadAction != null)
            {
                // Clearing the slot before invoking lets the action queue a new one for a later
                // frame; each CallOnMainThread overwrites the slot, so only the latest action
                // stored before an Update runs.
                var action = this.mainThreadAction;
                this.mainThreadAction = null;
                action();
            }
        }

        public void CallOnMainThread(System.Action function)
        {
            this.mainThreadAction = function;
        }
    }
}
