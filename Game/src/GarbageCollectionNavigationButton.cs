/*
 * A navigation button that, while the game runs, hides itself unless the debug config shows the
 * garbage collection button, and forces a garbage collection on click.
 */
using UnityEngine;

public class GarbageCollectionNavigationButton : NavigationButton {
    protected override void Awake() {
        base.Awake();

        if (Application.isPlaying) {
            if (!DebugConfig.Singleton().GetShowGarbageCollectionButton()) {
                this.gameObject.SetActive(false);
            }

            this.onClick.AddListener(CollectGarbage);
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();

        this.onClick.RemoveAllListeners();
    }

    protected void CollectGarbage() {
        // Forces a blocking collection of all generations, so the frame waits until it finishes.
        System.GC.Collect();
    }
}
