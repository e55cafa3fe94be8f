/*
 * Base view for a player's photo: it holds the photo image, a scalable container and a sticker
 * layer, and fills them from PlayerData in Init. ExecuteInEditMode makes Awake and the
 * dimension-change handler run in the editor too, so the cached RectTransform is serialized and
 * the container rescales while editing. The team Init overloads run the plain Init and then add a
 * team emoji sticker.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
public class PlayerPhotoDisplay : UIBehaviour
{
    [HideInInspector]
    [SerializeField]
    private RectTransform _rectTransform;

    [SerializeField]
    protected RectTransform _scalableContainer;

    [SerializeField]
    protected RawImage _photo;

    [SerializeField]
    protected RectTransform _stickerLayer;

    protected PlayerData _playerData;

    protected SOLBEZODisplayType _displayType;

    public RectTransform rectTransform
    {
        get { return _rectTransform; }
    }

    public RectTransform stickerLayer
    {
        get { return _stickerLayer; }
    }

    public PlayerData playerData
    {
        get { return _playerData; }
    }

    public SOLBEZODisplayType displayType
    {
        get { return _displayType; }
    }

    protected override void Awake()
    {
        CacheRectTransform();
        base.Awake();
    }

    protected void CacheRectTransform()
    {
        // Calls GetComponent only when nothing was cached or serialized yet.
        if( _rectTransform == null )
        {
            _rectTransform = gameObject.GetComponent<RectTransform>();
        }
    }

    protected override void OnRectTransformDimensionsChange()
    {
        // This handler can fire before Awake caches the RectTransform, hence the null checks.
        if( rectTransform != null && _scalableContainer != null )
        {
            RectTransformHelper.UniformScaleToFill( _scalableContainer, rectTransform, UniformScaleMode.CappedFill );
        }
        base.OnRectTransformDimensionsChange();
    }

    public virtual void Init( PlayerData playerData, SOLBEZODisplayType myDisplayType, TeamId teamID )
    {
        // The TeamId is resolved to a TeamDefinition through the competitive mode config, and the
        // TeamDefinition overload does the rest.
        Init( playerData, myDisplayType, MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId( teamID ) );
    }

    public virtual void Init( PlayerData playerData, SOLBEZODisplayType myDisplayType, TeamDefinition teamDefinition )
    {
        Init(playerData, myDisplayType);
        SetupTeamEmojiSticker( teamDefinition );
    }

    protected void SetupTeamEmojiSticker( TeamId teamID )
    {
        SetupTeamEmojiSticker( MainController.Singleton().competitiveModeConfig.GetTeamDefinitionFromId( teamID ) );
    }

    protected void SetupTeamEmojiSticker( TeamDefinition teamDefinition )
    {
        TeamEmojiSticker stickerPrefab = MainController.Singleton().competitiveModeConfig.teamEmojiStickerPrefab;

        // Instantiated as a child of the sticker layer; each call adds another sticker.
        TeamEmojiSticker litSticker = Instantiate( stickerPrefab, _stickerLayer );
        litSticker.Setup( teamDefinition );
    }

    public virtual void Init(PlayerData playerData, SOLBEZODisplayType myDisplayType)
    {
        _playerData = playerData;

        _displayType = myDisplayType;

        // playerData must not be null; its photo texture is shown as is.
        _photo.texture = playerData.playerPhoto;

        //Set the stickers
        for( int i = 0; i < playerData.stickers.Count; i++ )
        {
            SpawnSticker( playerData.stickers[ i ] );
        }
    }

    public virtual void SpawnSticker( StickerData stickerData )
    {
        // Only stickers stuck to the photo are spawned; others are ignored.
        if (stickerData.stuckToPhoto)
        {
            StickerDisplay stickerToSpawn = Instantiate( StickerConfig.Singleton().staticStickerPrefab );
            stickerToSpawn.Init( this, stickerData );
        }
    }
}
