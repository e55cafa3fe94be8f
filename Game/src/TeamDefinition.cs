/*
 * Asset defining one team: its TeamId, display name, emoji sprite and color, plus where and how
 * its sticker is placed. All values are set in the inspector and exposed only through get-only
 * properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewTeamDefinition", menuName = "ScriptableObject/TeamDefinition")]
public class TeamDefinition : ScriptableObject
{
  //TeamSettings

  [Header("Team Settings")]
  [SerializeField] protected TeamId _teamId;
  /// <summary>
  /// CompetitiveModeConfig puts this name in its error log when stepping to the next team fails.
  /// </summary>
  [SerializeField] protected string _teamName;
  [SerializeField] protected Sprite _teamEmoji;
  [SerializeField] protected Color _teamColor;

  //StickerSettings

  [Header("Sticker Settings")]
  [SerializeField] protected Vector2 _stickerPosition;
  [SerializeField] protected float _stickerRotation;
  /// <summary>
  /// Scale is 0 unless set in the asset.
  /// </summary>
  [SerializeField] protected float _stickerScale;

  //Getters Setters

  public TeamId teamId
  {
    get { return _teamId; }
  }

  public string teamName
  {
    get { return _teamName; }
  }

  public Sprite teamEmoji
  {
    get { return _teamEmoji; }
  }

  public Color teamColor
  {
    get { return _teamColor; }
  }

  public Vector2 stickerPosition
  {
    get { return _stickerPosition; }
  }

  public float stickerRotation
  {
    get { return _stickerRotation; }
  }

  public float stickerScale
  {
    get { return _stickerScale; }
  }
}
