/*
 * Button that also reacts to the close-button input string and to "Submit", added after the base
 * Awake.
 */
using UnityEngine;
using UnityEngine.Events;
using Photon.Realtime;

public class PauseVideoButton : InputListenerButton
{
    protected override void Awake()
    {
        base.Awake();

        _activationInputButtonStrings.Add(CloseButton.GetCloseButtonString());
        _activationInputButtonStrings.Add("Submit");
    }
}
