/*
 * Chooses at Awake how a UI graphic is coloured, based on the device quality config. Capable
 * devices get the shared gradient material of the controller picked by _solidColorSource; other
 * devices get one flat colour from that controller instead. In the flat-colour path, an optional
 * tiling emoji image is moved beside this graphic and drawn above it, and a Glint source hides the
 * object entirely. Colour changes keep the graphic's own alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GradientGraphic : MonoBehaviour
{
    public enum SolidColorSource
    {
        RandomPrimaryGradientColor,
        FirstSecondaryGradientColor,
        FirstHotGradientColor,
        FirstGoldenGradientColor,
        GlintGradientColor
    }

    [Header("References")]
    [SerializeField] protected Graphic _graphic;
    
    [Header("Settings")]
    [SerializeField] protected SolidColorSource _solidColorSource;
    
    [Header("Optional References")]
    [SerializeField] protected Image _tilingEmojiImage;

    protected void Awake()
    {
        if (MainController.Singleton().deviceModelQualityConfig.UseGradientOnMyDevice())
        {
            if (_solidColorSource == SolidColorSource.RandomPrimaryGradientColor)
            {
                _graphic.material = PrimaryGradientController.Singleton().gradientMaterial;
            }
            else if (_solidColorSource == SolidColorSource.FirstSecondaryGradientColor)
            {
                _graphic.material = SecondaryGradientController.Singleton().gradientMaterial;
            }
            else if (_solidColorSource == SolidColorSource.FirstHotGradientColor)
            {
                _graphic.material = HotGradientController.Singleton().gradientMaterial;
            }
            else if (_solidColorSource == SolidColorSource.FirstGoldenGradientColor)
            {
                _graphic.material = GoldenGradientController.Singleton().gradientMaterial;
            }
            else if (_solidColorSource == SolidColorSource.GlintGradientColor)
            {
                _graphic.material = GlintGradientController.Singleton().gradientMaterial;
            }
            
            // Clears any RGB tint and keeps the alpha that was authored in the inspector.
            SetColorButPreserveAlpha(Color.white);
        }
        else
        {
            // Null makes the graphic fall back to Unity's default UI material, so the flat colour
            // below is what shows.
            _graphic.material = null;

            // new Color() is (0,0,0,0), which equals Color.clear; the Glint branch sets that value
            // explicitly, and it deactivates the object further down.
            Color solidColor = new Color(); 
            
            if (_solidColorSource == SolidColorSource.RandomPrimaryGradientColor)
            {
                // Primary is the only source that picks at random, so separate instances may get
                // different colours.
                solidColor = PrimaryGradientController.Singleton().GetRandomGradientColor("allGradient");
            }
            else if (_solidColorSource == SolidColorSource.FirstSecondaryGradientColor)
            {
                solidColor = SecondaryGradientController.Singleton().GetFirstGradientColor();
            }
            else if (_solidColorSource == SolidColorSource.FirstHotGradientColor)
            {
                solidColor = HotGradientController.Singleton().GetFirstGradientColor();
            }
            else if (_solidColorSource == SolidColorSource.FirstGoldenGradientColor)
            {
                solidColor = GoldenGradientController.Singleton().GetFirstGradientColor();
            }
            else if (_solidColorSource == SolidColorSource.GlintGradientColor)
            {
                solidColor = Color.clear;
            }
            
            // The alpha of the chosen colour is ignored; only its RGB replaces the graphic's
            // colour.
            SetColorButPreserveAlpha(solidColor);

            if (_tilingEmojiImage != null)
            {
                // The tiling image has to share this graphic's parent for sibling order to decide
                // which one draws on top.
                if (_tilingEmojiImage.rectTransform.parent != transform.parent)
                {
                    _tilingEmojiImage.rectTransform.SetParent(transform.parent);
                }
                
                // In UGUI, later siblings draw over earlier ones. Example: image at 2, this
                // graphic at 5; moving the image to 5 shifts this graphic to 4 and leaves the
                // image just after it.
                if (_tilingEmojiImage.rectTransform.GetSiblingIndex() < transform.GetSiblingIndex())
                {
                    _tilingEmojiImage.rectTransform.SetSiblingIndex(transform.GetSiblingIndex());
                }
                
                _tilingEmojiImage.color =
                    MainController.Singleton().deviceModelQualityConfig.noGradientTilingEmojiColor;
            }

            // Catches the Glint case: with no gradient there is nothing to show, so the whole
            // object is turned off.
            if (solidColor == Color.clear)
            {
                gameObject.SetActive(false);
            }
        }
    }
    
    protected void SetColorButPreserveAlpha(Color color)
    {
        Color newColor = _graphic.color;
        newColor.r = color.r;
        newColor.g = color.g;
        newColor.b = color.b;
        
        _graphic.color = newColor;
    }
}
