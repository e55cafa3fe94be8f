/*
 * Base for the guesser timer warnings that the controller plays and pauses; FadeParameters holds
 * the target alpha, duration and easing that a pause fade uses.
 */
using UnityEngine;
using DG.Tweening;

public abstract class GuesserTimerWarning : RectTransformBehaviour
{

	/// <summary>
	/// Both actions start as empty delegates, so raising them with no subscribers does not throw.
	/// </summary>
	public System.Action OnWarningComplete = delegate () { };
	public System.Action OnTriggerTimerFadeToVisible = delegate () { };

	public abstract void Play(bool reconstructing);
	public abstract void Pause(FadeParameters fadeParameters);
}

[System.Serializable]
public class FadeParameters
{
	public float targetAlpha;
	public float time;
	public Ease ease;
}
