/*
 * Photo display whose stickers can be touched: each spawn creates the configured touchable sticker
 * prefab and binds it to this photo and the given data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerPhotoStickerPlacementTyper : PlayerPhotoStickerPlacementBase
{
    public PlayerPhotoStickerPlacementTyper() : base() { }

    public override void SpawnSticker(StickerData stickerData)
    {
        TouchableStickerDisplay instance = Instantiate(StickerConfig.Singleton().touchableStickerPrefab);
        instance.Init(this, stickerData);
    }
}
