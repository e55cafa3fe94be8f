/*
 * A sliding yes/no popup whose texts and callbacks are filled in by SetUpPopup. The yes callback
 * runs when YesButtonPressed is called. The no button only closes the popup, and ExitScreen runs
 * the no callback, if one was given, whenever the popup exits.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class UIAlertPopup : UISlidingPopup
{
    [SerializeField] protected Button _noButton = null;
    [SerializeField] protected TextMeshProUGUI _descriptionText = null;
    [SerializeField] protected TextMeshProUGUI _yesText =null;
    [SerializeField] protected TextMeshProUGUI _noText = null;
    [SerializeField] protected Image _optionalScrim = null;
    
    protected Action _yesPressed = delegate{};
    protected Action _noPressed = delegate{};

    public void SetUpPopup(string descriptionText, string yesText, string noText, Action onButtonDown, Action onNoButtonDown = null)
    {
        rectTransform.StretchToFillParent();

        _descriptionText.text = descriptionText;
        _yesText.text = yesText;
        _noText.text = noText;

        _yesPressed = onButtonDown;
        // A null onNoButtonDown replaces the empty default delegate, which is why ExitScreen
        // checks for null.
        _noPressed = onNoButtonDown;

        _noButton.onClick.AddListener(HandleCloseButtonPressed);

        
    }

    public void TurnOffScrim()
    {
        if(_optionalScrim != null)
        {
            _optionalScrim.enabled = false;    
        }
    }

    public void ApplyRotation(float angles)
    {
        // Rotates the outer scroll rect about its z axis; for example, 90 turns the popup a
        // quarter turn.
        _externalPopupScrollRect.transform.localEulerAngles = new Vector3(0f, 0f, angles);
    }

    public void YesButtonPressed()
    {
       _yesPressed();
    }   

    public override void ExitScreen()
    {
        _noButton.onClick.RemoveListener(HandleCloseButtonPressed);
        
        // Runs on every exit, not only after the no button, so any way of closing the popup counts
        // as a no.
        if(_noPressed != null)
        {
            _noPressed();
        }
        base.ExitScreen();
    }
}
