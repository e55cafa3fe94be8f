using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Fires the emoji launcher for its index whenever the pointer enters it.
/// </summary>
public class InteractableLauncherButton : RectTransformBehaviour, IPointerEnterHandler
{
    protected int _launcherIndex;

    // Setup function
    public void Setup(SOLBEZODisplayType displayType, int launcherIndex)
    {
        _displayType = displayType;
        _launcherIndex = launcherIndex;
    }

    // Function called by Unity UI on pointer enter
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Send an event to trigger the launcher
        SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallTriggerEmojiLauncher(_launcherIndex);
    }
}
