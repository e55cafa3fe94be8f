/*
 * Reskins a screen for the team whose turn it is. It shows the team emoji, colors the background
 * with the team color, tints the pause button and header logo with the config text color, and
 * turns off the listed objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetupCompetitiveModeUIBasic : SetupCompetitiveModeUI
{
    [Header("Competitive Mode References")]
    [SerializeField]
    protected Image _headerBanner;
    [SerializeField]
    protected Image _pauseButtonImage;
    [SerializeField]
    protected Image _headerLogoImage;
    [SerializeField]
    protected Image _connectedDeviceImage;
    [SerializeField]
    protected Image _teamEmoji;
    [SerializeField]
    protected Image _teamEmoji2;
    [SerializeField]
    protected Image _backgroundImage;
    [SerializeField]
    protected Image _tilingEmojiImage;
    [SerializeField]
    protected List<GameObject> _objectsToTurnOff = new List<GameObject>();
    public override void SetupUI()
    {
        // Clearing the material lets the plain white color set below show without a material
        // effect.
        _headerBanner.material = null;
        // The connected-device image and the second emoji are optional and are null-checked; every
        // other reference is used directly.
        if (_connectedDeviceImage != null) _connectedDeviceImage.gameObject.SetActive(false);
        _teamEmoji.gameObject.SetActive(true);
        _teamEmoji.sprite = CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamEmoji;
        if (_teamEmoji2 != null)
        {
            _teamEmoji2.gameObject.SetActive(true);
            _teamEmoji2.sprite = CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamEmoji;
        }
        _headerBanner.color = Color.white;
        _tilingEmojiImage.gameObject.SetActive(true);
        _pauseButtonImage.color = MainController.Singleton().competitiveModeConfig.textColor;
        _headerLogoImage.color = MainController.Singleton().competitiveModeConfig.textColor;
        _backgroundImage.color = CompetitiveModeManager.Singleton().GetCurrentTeamDefinition().teamColor;
        for(int i = 0; i < _objectsToTurnOff.Count; i++)
        {
            _objectsToTurnOff[i].SetActive(false);
        }
    }
}
