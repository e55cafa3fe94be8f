/*
 * Fills a challenge card with a prize image and a brand logo fetched through VsTextureCache. Init
 * assigns whatever texture the cache returns right away and registers one callback per image. On
 * success, the callback hides that image's loading indicator, sets the downloaded texture, resets
 * the tint to white and activates the image. On failure it only logs, and the loading image stays
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;
using Weltafen;

public class VersusGuesserFeedbackChallengeCard : RectTransformBehaviour
{
    [SerializeField] protected Image _prizeLoadingImage = null;
    [SerializeField] protected Image _brandLogoLoadingImage = null;

    [SerializeField] protected RawImage _prizeImage = null;
    [SerializeField] protected RawImage _brandLogo = null;

    protected VsGuesserPopupData _popupData;

    public void Init(VsGuesserPopupData popupData)
    {
        _popupData = popupData;

        _prizeImage.texture = VsTextureCache.Singleton.GetWebTexture(_popupData.prizeImageURL, new Rect(0.0f, 0.0f, 1, 1), OnTextureDownloaded_PrizeImage);
        _brandLogo.texture = VsTextureCache.Singleton.GetWebTexture(_popupData.prizeBrandLogoURL, new Rect(0.0f, 0.0f, 1f, 1f), OnTextureDownloaded_BrandLogo);
    }

    public void OnTextureDownloaded_PrizeImage(bool successful, Texture2D texture)
    {
        if (successful)
        {
            DisplayImageAsset(_prizeLoadingImage, _prizeImage, texture);
        }
        else
        {
            Debug.LogError("Failed to download Prize Image");
        }
    }

    public void OnTextureDownloaded_BrandLogo(bool successful, Texture2D texture)
    {
        if (successful)
        {
            DisplayImageAsset(_brandLogoLoadingImage, _brandLogo, texture);
        }
        else
        {
            Debug.LogError("Failed to download Brand Logo Image");
        }
    }


    protected void DisplayImageAsset(Image loadingImage, RawImage image, Texture2D texture)
    {
        // Hides the placeholder; both images use this same helper.
        loadingImage.enabled = false;

        image.texture = texture;
        // White, so the texture is drawn with no tint.
        image.color = Color.white;
        image.gameObject.SetActive(true);
    }
}
