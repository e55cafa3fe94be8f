/*
 * Abstract base shared by the sticker placement photo displays; adds nothing itself.
 */
using UnityEngine.EventSystems;

public abstract class PlayerPhotoStickerPlacementBase : PlayerPhotoDisplay
{
    protected PlayerPhotoStickerPlacementBase() : base() { }
}
