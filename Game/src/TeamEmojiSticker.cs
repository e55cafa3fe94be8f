/*
 * Puts a team's emoji sprite on a sticker and positions, scales and rotates it from that team's
 * definition.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TeamEmojiSticker : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _emoji;
    protected TeamDefinition _team;
    /// <summary>
    /// Resolves the definition from the competitive config and then uses the TeamDefinition
    /// overload.
    /// </summary>
    public void Setup(TeamId teamID)
    {
        Setup(MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId(teamID));
    }
    public void Setup(TeamDefinition team)
    {
        _team = team;
        _emoji.sprite = team.teamEmoji;
        rectTransform.anchoredPosition = team.stickerPosition;
        // Scales X and Y by the team's stickerScale and keeps Z at 1; the rotation is around Z
        // only.
        rectTransform.localScale = new Vector3(team.stickerScale, team.stickerScale, 1);
        rectTransform.localEulerAngles = new Vector3(0, 0, team.stickerRotation);
    }
}
