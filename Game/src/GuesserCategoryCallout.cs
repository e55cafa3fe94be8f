/*
 * Extends the category callout to a left and right pair. After the base step, both pack-art
 * templates get parallaxed art when the pack's art atlas has authored art; otherwise the right
 * text gets the pack name. Both templates are destroyed in either case.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuesserCategoryCallout : CategoryCallout
{
    [Header("Guesser References")]
    [SerializeField]
    protected Image _backgroundRight;
    [SerializeField]
    protected Image _packArtTemplateRight;
    [SerializeField]
    protected TextMeshProUGUI _categoryTextRight;

    [SerializeField]
    protected Animator _gameplayIntroAnimator;

    public override void SetCategoryCallout()
    {
        base.SetCategoryCallout();

        PackArtAtlas _currentPackArtAtlas = _currentTriviaPack.GetPackArtAtlas();

        // This check reads the atlas, while the base class checked the pack itself, so the left
        // and right texts are decided separately.
        if (_currentPackArtAtlas != null && _currentPackArtAtlas.ArtHasBeenAuthored())
        {
            _currentTriviaPack.GetParallaxedArt(_currentPackArtAtlas, _packArtTemplate, _parallaxDepth, true, PackArtPurpose.GuesserCallout);
            _currentTriviaPack.GetParallaxedArt(_currentPackArtAtlas, _packArtTemplateRight, _parallaxDepth, true, PackArtPurpose.GuesserCallout);
            Destroy(_categoryTextRight.gameObject);
        }
        else
        {
            _categoryTextRight.text = _currentTriviaPack.packName;
        }

        Destroy(_packArtTemplate.gameObject);
        Destroy(_packArtTemplateRight.gameObject);
    }

    public override void AnimateOut()
    {
        base.AnimateOut();

        _gameplayIntroAnimator.Play("GameplayIntro_Exit");
    }

    void AnimateOutComplete()
    {
        rectTransform.gameObject.SetActive(false);
    }
}
