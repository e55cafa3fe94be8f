/*
 * Concrete sticker placement photo display that keeps every inherited behavior.
 */
using UnityEngine.EventSystems;

public class PlayerPhotoStickerPlacementGuesser : PlayerPhotoStickerPlacementBase
{
    public PlayerPhotoStickerPlacementGuesser() : base() { }
}
