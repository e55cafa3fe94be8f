/*
 * Dresses the typer's category callout in the active trivia pack's art, then slides it off screen.
 * SetCategoryCallout chooses either a flat background color or a gradient material. It then builds
 * parallaxed art from _packArtTemplate and destroys the template. AnimateOut stores two callbacks
 * and runs a tween sequence. The emojis-revealed callback fires halfway through the slide, and the
 * completion callback fires after the slide, once the object is deactivated.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TyperCategoryCallout : CategoryCallout {
	
	[Header("Animations")]
	[SerializeField] protected float _calloutOutTime;

	[Header("References")]
	[SerializeField] protected Image _background;
	[SerializeField] protected Material _gradientShaderMaterial;
	[SerializeField] protected RectTransform _calloutOffscreenPoint;
	
	protected System.Action OnEmojisRevealed = ()=>{};
	protected System.Action OnAnimateOutComplete = ()=>{};
	
	//Implementation
	public override void SetCategoryCallout() {
		base.SetCategoryCallout();
		
		PackArtAtlas packArt = _currentTriviaPack.GetPackArtAtlas();
		// Without authored pack art the material is cleared and no parallaxed art is built.
		if (packArt != null && packArt.ArtHasBeenAuthored()) {
			if (packArt.backLayerIsBackgroundColor) {
				_background.material = null;
				_background.color = _currentTriviaPack.backgroundColor;
				
				_currentTriviaPack.GetParallaxedArt(packArt, _packArtTemplate, _parallaxDepth, false, PackArtPurpose.TyperCallout);
			}
			else {
				_background.color = Color.white;
				// Gradient colors go to the material's _TopColor and _BottomColor properties, with
				// the image tint kept white so it does not alter them.
				_background.material.SetColor("_TopColor", _currentTriviaPack.typerGradientTopColor);
				_background.material.SetColor("_BottomColor", _currentTriviaPack.typerGradientBottomColor);
				
				_currentTriviaPack.GetParallaxedArt(packArt, _packArtTemplate, _parallaxDepth, true, PackArtPurpose.TyperCallout);
			}
		}
		else {
			_background.material = null;
		}
		
		// Runs on every path, so the template is available for only one call.
		Destroy(_packArtTemplate.gameObject);
	}
	public void AnimateOut(System.Action onEmojisRevealed, System.Action categoryCalloutAnimateOutComplete) {
		base.AnimateOut();
		
		OnEmojisRevealed = onEmojisRevealed;
		OnAnimateOutComplete = categoryCalloutAnimateOutComplete;
			
		Sequence sequence = DOTween.Sequence();
		sequence.Append(rectTransform.DOAnchorPosY(RectTransformHelper.GetAdjustedAnchoredPosition(_calloutOffscreenPoint, rectTransform).y, _calloutOutTime));
		// Inserted at half the slide time, for example with _calloutOutTime 0.6 the emojis are
		// revealed at 0.3 s.
		sequence.InsertCallback(_calloutOutTime / 2.0f, HandleEmojisRevealed);
		// Appended after the slide tween, so it runs once the callout is fully off screen.
		sequence.AppendCallback(AnimateOutComplete);
	}
	
	//Private Implementation
	public void HandleEmojisRevealed() {
		OnEmojisRevealed();
	}
	public void AnimateOutComplete() {
		gameObject.SetActive(false);
		OnAnimateOutComplete();
	}
}
