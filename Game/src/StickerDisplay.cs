/*
 * Shows one sticker on a player photo. Init stores the photo and sticker data and reparents the
 * object under the photo's sticker layer. It then loads the sprite by sticker ID and copies the
 * data's position, scale and rotation onto the transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StickerDisplay : ImageBehaviour
{
    protected PlayerPhotoDisplay _playerPhotoDisplay;

    protected StickerData _stickerData;

    public StickerDisplay() : base() { }

    public virtual void Init(PlayerPhotoDisplay playerPhotoDisplay, StickerData stickerData)
    {
        _playerPhotoDisplay = playerPhotoDisplay;
        _stickerData = stickerData;

        transform.SetParent(playerPhotoDisplay.stickerLayer, false);

        InitSprite();
        // Runs after reparenting, so the stored local position, scale and rotation are relative to
        // the sticker layer.
        SetPlacement();
    }

    protected virtual void InitSprite()
    {
        image.sprite = StickerRewardManager.Singleton().GetStickerWithID(_stickerData.stickerID).sprite;
    }

    public virtual void SetPlacement(bool reliable = false, bool grabbed = false)
    {
        transform.localPosition = _stickerData.position;
        transform.localScale = _stickerData.scale;
        transform.localRotation = Quaternion.Euler(0, 0, _stickerData.rotation);
    }
}
