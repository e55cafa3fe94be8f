/*
 * Holds the emoji keyboard buttons registered with it so they can fade out together, and clears
 * the grid by destroying its children.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DummyKeyboardGrid : RectTransformBehaviour
{
    protected List<EmojiKeyboardButton> _keyboardButtons = new List<EmojiKeyboardButton>();

	public void AddEmojiKeyboardButton(EmojiKeyboardButton keyboardButton)
	{
		_keyboardButtons.Add (keyboardButton);
	}

    public void FadeOut(float fadeTime, TweenCallback OnComplete)
    {
        Sequence seq = DOTween.Sequence();
        for(int i = 0; i < _keyboardButtons.Count; i++)
        {
            seq.Join(_keyboardButtons[i].FadeTo(0f, fadeTime));
        }
        // Joined tweens run in parallel, so the callback fires once, after the longest fade.
        seq.OnComplete(OnComplete);
    }

	public void ClearKeyboard()
	{
        // Destroy is deferred to the end of the frame, so childCount holds steady and the index
        // reaches every child.
        for (int i = 0; i < rectTransform.childCount; i++)
        {
            Destroy(rectTransform.GetChild(i).gameObject);
        }
		_keyboardButtons.Clear ();
	}
}
