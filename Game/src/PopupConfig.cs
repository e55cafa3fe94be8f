/*
 * Asset that chooses a popup scale from display type and device category. On the secondary display
 * the category is forced to VideoStreamReceiver. A phone or tablet, when the primary state
 * machine's role is Input, takes the typer scale. Otherwise the first list entry for the category
 * is used, with the default guesser scale as the fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewPopupConfig", menuName = "ScriptableObject/PopupConfig")]
public class PopupConfig : ScriptableObject
{
    [Serializable]
    public struct PopupScalingSettings
    {
        public SOLBEZOProductCategory productCategory;
        public float popupScale;
    }

    [SerializeField] protected List<PopupScalingSettings> _popupScalingSettings;

    [SerializeField] protected float _defaultGuesserPopupScale = 0.64f;

    [SerializeField] protected float _typerPopupScale = 1.0f;

    public float GetPopupScale(SOLBEZODisplayType displayType, SOLBEZOProductCategory productCategory)
    {
        float popupScale = _defaultGuesserPopupScale;
        bool foundExactProductCategory = false;

        // The caller's category is replaced on the secondary display, so only the
        // VideoStreamReceiver entry can apply there.
        if (displayType == SOLBEZODisplayType.Secondary)
        {
            productCategory = SOLBEZOProductCategory.VideoStreamReceiver;
        }
        else if (SOLBEZO.IsPhoneOrTablet(productCategory) && ScreenFlowStateMachine.Doubleton(SOLBEZODisplayType.Primary).deviceRole == SOLBEZODeviceRole.Input)
        {
            popupScale = _typerPopupScale;
            foundExactProductCategory = true;
        }

        // Example: a category with no list entry keeps 0.64; one with an entry of 0.8 returns 0.8.
        if (!foundExactProductCategory)
        {
            for (int i = 0; i < _popupScalingSettings.Count; i++)
            {
                if (_popupScalingSettings[i].productCategory == productCategory)
                {
                    popupScale = _popupScalingSettings[i].popupScale;
                    foundExactProductCategory = true;
                    break;
                }
            }
        }
        
        return popupScale;
    }
}
