/*
 * Base class for the resolve buttons, wrapping a Button and an extra Graphic. EnterButton hides
 * the graphic, subscribes the click handler and, when _fadeFromWhite is set, makes the button
 * image transparent. EnterGameplay fades the graphic in, restores the image alpha and tweens the
 * normal tint from the disabled color back to its original value. ExitButton unsubscribes. Clicks
 * reach OnButtonPressed through HandleButtonPressed, which subclasses override.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Because of ExecuteInEditMode, Awake also runs in the editor. base.Awake runs only in play mode,
/// while the Button is cached in both modes.
/// </summary>
[ExecuteInEditMode]
public class ResolveButton : RectTransformBehaviour
{
	[Header("References")]
	[SerializeField] protected Graphic _graphic;

	[Header("Animations")]
	[SerializeField] protected float _fadeInTime;

	[Header("Settings")]
	[SerializeField] protected bool _fadeFromWhite;
	/// <summary>
	/// Hidden in the inspector and filled from this GameObject by CacheButtonReference.
	/// </summary>
	[SerializeField, HideInInspector] protected Button _button;

	public Action OnButtonPressed = () => { };

	protected override void Awake()
	{
		if (Application.isPlaying)
		{
			base.Awake();
		}
		CacheButtonReference();
	}

	private void CacheButtonReference()
	{
		if (_button == null)
		{
			_button = GetComponent<Button>();
		}
	}

	public virtual void EnterButton()
	{
		_graphic.enabled = false;
		// Each call adds a listener and ExitButton removes one, so the two calls are meant to come
		// in pairs.
		_button.onClick.AddListener(HandleButtonPressed);

		if (_fadeFromWhite)
		{
			Color color = _button.image.color;
			color.a = 0;
			_button.image.color = color;
		}
	}

	public virtual void UpdateButton(float deltaTime)
	{
		
	}

	public virtual void ExitButton()
	{
		_button.onClick.RemoveListener(HandleButtonPressed);
	}

	public virtual void EnterGameplay()
	{
		_graphic.enabled = true;
		// From() makes the graphic fade in from transparent to its current alpha.
		_graphic.DOFade(0, _fadeInTime).From();

		if (_fadeFromWhite)
		{
			_button.image.DOFade(1, _fadeInTime);
		}

		// The original normal color is saved before it is overwritten, so it can serve as the
		// tween target.
		Color currentColor = _button.colors.normalColor;

		SetNormalColor(_button.colors.disabledColor);

		// A getter and setter are used because Button.colors returns a ColorBlock struct, which
		// cannot be tweened in place.
		DOTween.To(GetNormalColor, SetNormalColor, currentColor, _fadeInTime);
	}

	protected void SetNormalColor(Color color)
	{
		// ColorBlock is a value type, so this edits a copy and assigns the whole block back.
		ColorBlock buttonColors = _button.colors;
		buttonColors.normalColor = color;
		_button.colors = buttonColors;
	}

	protected Color GetNormalColor()
	{
		return _button.colors.normalColor;
	}

	public virtual void SetButtonInteractable(bool isInteractable)
	{
		_button.interactable = isInteractable;
	}

	protected virtual void HandleButtonPressed()
	{
		if (OnButtonPressed != null)
		{
			OnButtonPressed();
		}
	}
}
