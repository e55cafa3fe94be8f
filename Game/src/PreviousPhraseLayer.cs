/*
 * Acts as the parent for the previous-phrase bar and the scored or skipped text popups. Awake
 * removes every child placed in the scene, so only spawned objects appear. Each
 * ResolveTriviaPackEntry call sends the bar now on show into its outro, spawns and inits a new bar
 * and, unless this is the final phrase, plays a popup that matches the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreviousPhraseLayer : RectTransformBehaviour
{
	[SerializeField] protected PreviousPhraseCompleteText _scoredTextPrefab;
	[SerializeField] protected PreviousPhraseCompleteText _skippedTextPrefab;

	[SerializeField] protected PreviousPhraseBar _previousPhraseBarPrefab;

	protected PreviousPhraseBar _shownPreviousPhraseBar;

	protected override void Awake()
	{
		base.Awake();

		List<RectTransform> rectTransformComponents = new List<RectTransform>();
		// Passing true includes inactive children, so hidden placeholders are removed as well.
		rectTransformComponents.AddRange(GetComponentsInChildren<RectTransform>(true));
		// GetComponentsInChildren also returns this object's own RectTransform; without this
		// removal the layer would destroy itself.
		rectTransformComponents.Remove(rectTransform);

		for (int i = 0; i < rectTransformComponents.Count; i++)
		{
			Destroy(rectTransformComponents[i].gameObject);
		}
	}

	public void ResolveTriviaPackEntry(bool scored, TriviaPackEntry resolvedTriviaPackEntry, EmojiDisplayContainer gameplayEmojiDisplayContainer, bool finalPhrase)
	{
		if (_shownPreviousPhraseBar != null)
		{
			// The old bar destroys itself when its outro ends, so only the newest bar needs
			// tracking.
			_shownPreviousPhraseBar.PlayOutroAnimation();
		}
		_shownPreviousPhraseBar = GameObject.Instantiate(_previousPhraseBarPrefab);
		// Passing false keeps the prefab's local layout, so its anchored positions are read
		// relative to this layer.
		_shownPreviousPhraseBar.rectTransform.SetParent(rectTransform, false);
		// Init runs after parenting because the intro sets anchoredPosition, which only means
		// something once the bar has its final parent.
		_shownPreviousPhraseBar.Init(scored, resolvedTriviaPackEntry, gameplayEmojiDisplayContainer, finalPhrase);

		if (finalPhrase == false)
		{

			PreviousPhraseCompleteText textPrefab;
			if (scored)
			{
				textPrefab = GameObject.Instantiate(_scoredTextPrefab);
			}
			else 
			{
				textPrefab = GameObject.Instantiate(_skippedTextPrefab);
			}
			textPrefab.rectTransform.SetParent(rectTransform, false);
			// The popup is not tracked, because it destroys itself when its animation ends.
			textPrefab.PlayAnimation();
		}
		
	}
}
