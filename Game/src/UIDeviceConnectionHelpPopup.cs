using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Help popup for helping users connect their specific device.
/// </summary>
public class UIDeviceConnectionHelpPopup : UISlidingPopup
{
    [Header("Text")]
    [SerializeField]
    protected List<TextMeshProUGUI> _textMeshesToParse = new List<TextMeshProUGUI>();
    [SerializeField]
    protected string _textToReplaceWithProductType = "[deviceName]";

    public override void EnterScreen(ScreenFlowState screenFlowState)
    {
        base.EnterScreen(screenFlowState);

        // Falls back to the generic word when there is no SOLBEZO config.
        string deviceName = "device";
        if (SOLBEZOConfig.Singleton() != null)
        {
            deviceName = SOLBEZOConfig.Singleton().GetProductTypeInfo(SOLBEZO.GetIntendedProductType()).deviceName;
        }

        for (int i = 0; i < _textMeshesToParse.Count; i++)
        {
            if (_textMeshesToParse[i] != null)
            {
                // The replace changes the text itself, so once the placeholder is gone a later
                // EnterScreen finds nothing left to replace.
                _textMeshesToParse[i].SetText(_textMeshesToParse[i].text.Replace(_textToReplaceWithProductType, deviceName));
                // Forces the mesh to rebuild now so the new text is laid out this frame.
                _textMeshesToParse[i].ForceMeshUpdate();
            }
        }
    }
}
