/*
 * Extends an input-listener button so it also fires on the platform's close input and plays the
 * close sound. GetCloseButtonString picks that input's name from the intended product type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseButton : InputListenerButton
{
    public ButtonSound closeButtonSound = ButtonSound.Back;


    protected override void Awake()
    {
        base.Awake();

        // Only in play mode, so Awake calls at edit time leave the input list and sound unchanged.
        if (Application.isPlaying)
        {
            // add in close button behaviour
            _activationInputButtonStrings.Add(GetCloseButtonString());
            buttonSound = closeButtonSound;
        }
    }

    // returns the string for the action button
    public static string GetCloseButtonString()
    {
        string ret = string.Empty;
        switch (SOLBEZO.GetIntendedProductType())
        {
            // consoles
            case SOLBEZOProductType.X1:
                ret = "Menu_X1";
                break;

            default:
                ret = "Menu";
                break;
        }

        return ret;
    }
}
