/*
 * Photo tile that slides vertically across the photostream and passes itself to OnAnimateComplete
 * when done, so one handler can serve many tiles; it can also swap its image and destroy itself
 * together with its texture.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class PhotoStreamPhotoDisplay : PlayerPhotoDisplay
{
    public Action<PhotoStreamPhotoDisplay> OnAnimateComplete = delegate(PhotoStreamPhotoDisplay obj) {};

    public void AnimateAcrossScreen(float verticalEndPosY, float travelAcrossScreenTime)
    {
        rectTransform.DOAnchorPosY(verticalEndPosY, travelAcrossScreenTime).OnComplete(HandleAnimateComplete);
    }

    protected void HandleAnimateComplete()
    {
        OnAnimateComplete(this);
    }

    public void SetImage(Texture texture)
    {
        _photo.texture = texture;

        if( ModeManager.Singleton().IsCompetitiveMode() )
        {
            SetupTeamEmojiSticker(CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());
        }
    }

    public void DestroyPhotoDisplayAndTexture()
    {
        // The texture is destroyed with asset destruction allowed, before the object, so it goes
        // along with the tile.
        DestroyImmediate(_photo.texture, true);
        Destroy(gameObject);
    }
}
