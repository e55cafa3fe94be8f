/*
 * Shows the active trivia pack's category callout. SetCategoryCallout activates it and keeps the
 * name text only when the pack has no authored art. AnimateOut is left empty for subclasses to
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CategoryCallout : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _packArtTemplate;
    [SerializeField]
    protected TextMeshProUGUI _categoryText;

    [Header("Config")]
    [SerializeField]
    protected float _parallaxDepth;

    protected TriviaPack _currentTriviaPack;

    public virtual void SetCategoryCallout()
    {
        rectTransform.gameObject.SetActive(true);

        // Stored so that subclasses can read the same pack after calling this base method.
        _currentTriviaPack = TriviaCacheManager.Singleton().activeTriviaPack;
        if (_currentTriviaPack.ArtHasBeenAuthored())
        {
            Destroy(_categoryText.gameObject);
        }
        else
        {
            _categoryText.text = _currentTriviaPack.packName;
        }
    }

    public virtual void AnimateOut()
    {
    }
}
