/*
 * Exposes the score display's top bar element and color changer as read-only properties, so other
 * scripts can animate or tint it.
 */
using UnityEngine;
using TMPro;

public class TyperScoreDisplay : RectTransformBehaviour
{
	[Header("References")]
	[SerializeField] protected TextMeshProUGUI _scoreText;
	[SerializeField] protected TopBarElement _topBarElement;
	[SerializeField] protected ColorChanger _colorChanger;

	public TopBarElement topBarElement
	{
		get
		{
			return _topBarElement;
		}
	}

	public ColorChanger colorChanger
	{
		get
		{
			return _colorChanger;
		}
	}
}
