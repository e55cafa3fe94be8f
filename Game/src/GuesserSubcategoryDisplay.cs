/*
 * Reveals and hides a subcategory label as a ribbon of several horizontally filled Image layers.
 * The layers fill one after another, and a soft mask's reference anchor scales in step with the
 * last layer. Show and Hide either snap or run a DOTween sequence, and each layer's share of the
 * animation time equals its share of the total ribbon width. Fill origins alternate from layer to
 * layer and flip between the hidden and shown states, so the ribbon wipes out in the same
 * direction it wiped in. SetSubcategoryText colours the text and layers from the active trivia
 * pack's subcategory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using SoftMasking;

[RequireComponent(typeof(CanvasGroup))]
public class GuesserSubcategoryDisplay : RectTransformBehaviour
{
    public enum Orientation
    {
        Left,
        Right
    }

    [Header("References")]
    [SerializeField] protected List<Image> _ribbonLayers;
    [SerializeField] protected TextMeshProUGUI _subcategoryText;
    [SerializeField] protected CanvasGroup _canvasGroup;
    [SerializeField] protected RectTransform _maskRefAnchorLeft;
    [SerializeField] protected RectTransform _maskRefAnchorRight;
    [SerializeField] protected SoftMask _softMask;

    [Header("Config")]
    [SerializeField] protected Orientation _orientation;
    [SerializeField] protected AnimationCurve _ribbonShowAnimationCurve;
    [SerializeField] protected AnimationCurve _ribbonHideAnimationCurve;

    /// <summary>
    /// Each layer's width divided by the sum of all widths; indexes match _ribbonLayers.
    /// </summary>
    protected List<float> _ribbonLayerRatios;
    /// <summary>
    /// Mask anchor on the side the last layer fills from, chosen in SetLayerFillOrigins.
    /// </summary>
    protected RectTransform _activeSoftMaskRef;

    protected bool _hidden;
    /// <summary>
    /// Kept so that Show can stop a running hide before its end callback deactivates the layers.
    /// </summary>
    protected Sequence _animateToHiddenSequence;

    [Header("Show Animation")]
    [SerializeField] protected float _ribbonShowPreDelay = 0.75f;
    [SerializeField] protected float _ribbonShowAnimationTime = 0.75f;

    [Header("Hide Animation")]
    [SerializeField] protected float _ribbonHideAnimationTime = 0.75f;

    public bool hidden => _hidden;

    protected override void Awake()
    {
        base.Awake();

        CacheRibbonLayerRatios();
    }

    public static Orientation FlipOrientation(Orientation orientation)
    {
        if (orientation == Orientation.Left)
        {
            return Orientation.Right;
        }
        else
        {
            return Orientation.Left;
        }
    }
    
    protected RectTransform GetMaskRef(Orientation orientation)
    {
        if (orientation == Orientation.Left)
        {
            return _maskRefAnchorLeft;
        }
        else
        {
            return _maskRefAnchorRight;
        }
    }

    public void Hide(bool animated)
    {
        _hidden = true;

        if (animated)
        {
            AnimateToHidden();
        }
        else
        {
            SnapToHidden();
            SetLayersActive(false);
        }
    }

    protected void AnimateToHidden()
    {
        // Widths are read again so that timings match the current layout.
        CacheRibbonLayerRatios();
        SnapToShown(); // Layers must currently be shown in order for our animation to work correctly.

        Sequence animateToHiddenSequence = DOTween.Sequence();
        _animateToHiddenSequence = animateToHiddenSequence;

        for (int i = 0; i < _ribbonLayers.Count; i ++)
        {
            // Layers run back to back; e.g. widths 100 and 300 give ratios 0.25 and 0.75, so with
            // 0.75 s they take 0.1875 s and 0.5625 s.
            animateToHiddenSequence.Append(_ribbonLayers[i].DOFillAmount(0.0f, _ribbonHideAnimationTime * _ribbonLayerRatios[i]));

            if (i == _ribbonLayers.Count - 1)
            {
                // Joined with the last layer so the mask anchor shrinks alongside it; 0.001 is
                // used rather than 0 so the scale stays non-zero, as in SetLayerFillValues.
                animateToHiddenSequence.Join(_activeSoftMaskRef.DOScale(new Vector3(0.001f, _activeSoftMaskRef.localScale.y, _activeSoftMaskRef.localScale.z), _ribbonHideAnimationTime * _ribbonLayerRatios[i]));
            }
        }

        animateToHiddenSequence.SetEase(_ribbonHideAnimationCurve);

        // Layers are switched off only after the whole sequence has played.
        animateToHiddenSequence.AppendCallback(HandleAnimateToHiddenFinished);
    }

    protected void HandleAnimateToHiddenFinished()
    {
        SetLayersActive(false);
    }

    protected void SnapToHidden()
    {
        SetLayerFillOrigins(false);
        SetLayerFillValues(0.0f);
    }
    
    public void Show(bool animated)
    {
        _hidden = false;
        // Killing the hide sequence stops HandleAnimateToHiddenFinished from deactivating the
        // layers after they have been shown.
        if (_animateToHiddenSequence != null && _animateToHiddenSequence.IsActive())
        {
            _animateToHiddenSequence.Kill();
        }
        _animateToHiddenSequence = null;
        SetLayersActive(true);

        if (animated)
        {
            AnimateToShown();
        }
        else
        {
            SnapToShown();
        }
    }

    protected void AnimateToShown()
    {
        CacheRibbonLayerRatios();
        // Starts from empty fills with the hidden-state origins, so the layers grow from that
        // side.
        SnapToHidden();

        Sequence animateToShownSequence = DOTween.Sequence();

        animateToShownSequence.AppendInterval(_ribbonShowPreDelay);

        for (int i = 0; i < _ribbonLayers.Count; i ++)
        {
            animateToShownSequence.Append(_ribbonLayers[i].DOFillAmount(1.0f, _ribbonShowAnimationTime * _ribbonLayerRatios[i]));

            if (i == _ribbonLayers.Count - 1)
            {
                animateToShownSequence.Join(_activeSoftMaskRef.DOScale(new Vector3(1, _activeSoftMaskRef.localScale.y, _activeSoftMaskRef.localScale.z), _ribbonShowAnimationTime * _ribbonLayerRatios[i]));
            }
        }

        animateToShownSequence.SetEase(_ribbonShowAnimationCurve);
    }

    protected void SnapToShown()
    {
        SetLayerFillOrigins(true);
        SetLayerFillValues(1.0f);
    }

    protected void SetLayersActive(bool active)
    {
        for (int i = 0; i < _ribbonLayers.Count; i ++)
        {
            _ribbonLayers[i].gameObject.SetActive(active);
        }
    }

    protected void SetLayerFillOrigins(bool reversed)
    {
        // Walks from the last layer back; (Count - i) is odd for the last layer, the
        // third-from-last and so on. E.g. with 3 layers, i=2 and i=0 take _orientation and i=1
        // takes the flipped side.
        for (int i = _ribbonLayers.Count - 1; i >= 0; i --)
        {
            Orientation orientation;
            
            if ((_ribbonLayers.Count - i) % 2 != 0)
            {
                orientation = _orientation;
            }
            else
            {
                orientation = FlipOrientation(_orientation);
            }
            
            // The shown state uses the opposite origins, and shrinking a fill toward the far
            // origin wipes the ribbon out in the same direction it filled in.
            if (reversed)
            {
                orientation = FlipOrientation(orientation);
            }

            // A negative x scale mirrors the image, so the origin is flipped to keep the fill
            // starting on the same screen side.
            if (_ribbonLayers[i].rectTransform.localScale.x < 0.0f)
            {
                // Left and Right are 0 and 1, the same values Image.OriginHorizontal uses for
                // fillOrigin.
                _ribbonLayers[i].fillOrigin = (int)FlipOrientation(orientation);
            }
            else {
                _ribbonLayers[i].fillOrigin = (int)orientation;
            }
            
            // The last layer's tween is the one paired with the mask, so its side picks the mask
            // anchor.
            if (i == _ribbonLayers.Count - 1)
            {
                _activeSoftMaskRef = GetMaskRef(orientation);
                _softMask.separateMask = _activeSoftMaskRef;
            }
        }
    }

    protected void SetLayerFillValues(float fillValue)
    {
        for (int i = 0; i < _ribbonLayers.Count; i++)
        {
            _ribbonLayers[i].fillAmount = fillValue;
        }

        // Both anchors get the same x scale, so either one can become the active mask; 0 is
        // replaced by 0.001 so the scale never reaches zero.
        if (fillValue == 0.0f)
        {
            fillValue = 0.001f;
        }
        
        _maskRefAnchorLeft.localScale = new Vector3(fillValue, _maskRefAnchorLeft.localScale.y, _maskRefAnchorLeft.localScale.z);
        _maskRefAnchorRight.localScale = new Vector3(fillValue, _maskRefAnchorRight.localScale.y, _maskRefAnchorRight.localScale.z);
    }

    protected void CacheRibbonLayerRatios()
    {
        List<float> defaultRibbonLayerWidths = new List<float>();

        float computedAccumulatedWidth = 0.0f;
        for (int i = 0; i < _ribbonLayers.Count; i ++)
        {
            defaultRibbonLayerWidths.Add(_ribbonLayers[i].rectTransform.sizeDelta.x);
            computedAccumulatedWidth += _ribbonLayers[i].rectTransform.sizeDelta.x;
        }
        
        _ribbonLayerRatios = new List<float>();
        
        for (int i = 0; i < defaultRibbonLayerWidths.Count; i ++)
        {
            _ribbonLayerRatios.Add(defaultRibbonLayerWidths[i] / computedAccumulatedWidth);
        }
    }

    public void SetSubcategoryText(string text)
    {
        // Colours come from the config for the active trivia pack and its current entry's
        // subcategory.
        EmojiCharadesColorDefinition colorDefinition = SubcategoryColorConfig.Singleton().GetColorDefinition(TriviaCacheManager.Singleton().activeTriviaPack, TriviaCacheManager.Singleton().activeTriviaPackEntry.subCat);

        _subcategoryText.text = text;
        _subcategoryText.color = colorDefinition.textColor;

        // Uses the same parity as the fill origins: the last layer is primary, the one before it
        // secondary, and so on alternating; e.g. 3 layers give primary, secondary, primary.
        for (int i = _ribbonLayers.Count - 1; i >= 0; i --)
        {
            if ((_ribbonLayers.Count - i) % 2 != 0)
            {
                _ribbonLayers[i].color = colorDefinition.primaryColor;
            }
            else
            {
                _ribbonLayers[i].color = colorDefinition.secondaryColor;
            }
        }
    }
    
    public string GetSubcategoryText()
    {
        return _subcategoryText.text;
    }
}
