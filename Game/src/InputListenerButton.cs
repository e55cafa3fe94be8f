/*
 * Fires the button's onClick when any listed input-manager button is released while the button is
 * interactable, at most once per frame because of the break.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InputListenerButton : GeneralButton
{
    protected List<string> _activationInputButtonStrings = new List<string>();

    protected virtual void Update()
    {
        if (IsInteractable())
        {
            for (int iii = 0; iii < _activationInputButtonStrings.Count; ++iii)
            {
                if (Input.GetButtonUp(_activationInputButtonStrings[iii]))
                {
                    onClick.Invoke();
                    break;
                }
            }
        }
    }
}
