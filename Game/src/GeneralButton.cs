/*
 * A UI Button that, when it is allowed to be interactive, adds a button sound and optional iOS
 * haptic feedback to every click; otherwise it starts non-interactable.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GeneralButton : Button
{
    public ButtonSound buttonSound;
    public iOSHapticFeedback.iOSFeedbackType hapticFeedbackType = iOSHapticFeedback.iOSFeedbackType.None;

    protected override void Awake()
    {
        base.Awake();

        // Listeners are attached only here, so a button found non-interactive at Awake never gets
        // them.
        if (InteractivityHelper.ElementShouldBeInteractable(transform))
        {
            onClick.AddListener(PlayButtonSound);
            onClick.AddListener(PerformHapticFeedback);
        }
        else
        {
            interactable = false;
        }
    }
    
    protected virtual void PlayButtonSound()
    {
        if (AudioManager.Singleton() != null)
        {
            AudioManager.Singleton().nonGameplay.ButtonPress(buttonSound, SOLBEZODisplayType.Primary);
        }
    }
    
    protected virtual void PerformHapticFeedback()
    {
        // None means no haptic call is made at all.
        if (hapticFeedbackType != iOSHapticFeedback.iOSFeedbackType.None)
        {
            iOSHapticFeedback.Instance.Trigger(hapticFeedbackType);
        }
    }
}
