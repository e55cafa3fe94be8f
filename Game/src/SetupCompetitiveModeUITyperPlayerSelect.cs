/*
 * Typer player-select setup: applies the shared competitive reskin, places both team stickers for
 * the current team, then recolors every listed graphic with the config text color.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetupCompetitiveModeUITyperPlayerSelect : SetupCompetitiveModeUI
{
    [Header("References")]
    [SerializeField]
    protected SetupCompetitiveModeUIBasic _setupCompetitiveModeUIBasic;
    [SerializeField]
    protected TeamEmojiSticker _teamEmojiSticker;
    [SerializeField]
    protected TeamEmojiSticker _teamEmojiSticker2;
    [SerializeField]
    protected List<Graphic> _graphicsToTurnBlack = new List<Graphic>();
    public override void SetupUI()
    {
        // The basic reskin runs first, so the sticker and color changes that follow take
        // precedence over anything it set.
        _setupCompetitiveModeUIBasic.SetupUI();
        _teamEmojiSticker.gameObject.SetActive(true);
        _teamEmojiSticker.Setup(CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());
        _teamEmojiSticker2.gameObject.SetActive(true);
        _teamEmojiSticker2.Setup(CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());
        for(int i = 0; i < _graphicsToTurnBlack.Count; i++)
        {
            _graphicsToTurnBlack[i].color = MainController.Singleton().competitiveModeConfig.textColor;
        }
    }
}
