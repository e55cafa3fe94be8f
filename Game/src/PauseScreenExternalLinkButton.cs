/*
 * External-link widget. After the base availability check it may hide itself when not on Android
 * and disables its button when unavailable. On a set-top box it replaces the button with an
 * optional text object, or with nothing when _showNothingOnAppleTV is set. Elsewhere it shows the
 * button and hides the text. OpenExternalLink passes the serialized URL to Application.OpenURL.
 */
using UnityEngine;

public class PauseScreenExternalLinkButton : PauseScreenWidget
{
	[SerializeField]
	protected GameObject _buttonObject;
    [SerializeField]
    protected GameObject _textObject;
	[SerializeField]
	protected string _outsideLink;
	[SerializeField]
	protected bool _showNothingOnAppleTV = false;
	[SerializeField]
	protected bool _onlyTurnOnForAndroid = false;

	public override void Initialize(UIPauseMenuPopup pauseMenu, SOLBEZODisplayType displayType)
	{
		base.Initialize(pauseMenu, displayType);

		// This deactivation makes the activeInHierarchy checks below false, so no other visual
		// changes are made.
		if (_onlyTurnOnForAndroid && !SOLBEZO.IsAndroid(SOLBEZO.GetProductCategory()))
		{
			gameObject.SetActive(false);
		}

		if (!_available && gameObject.activeInHierarchy)
		{
			_buttonObject.GetComponent<UnityEngine.UI.Button>().interactable = false;
		}

		if (gameObject.activeInHierarchy)
		{
			if (SOLBEZO.productCategory == SOLBEZOProductCategory.SetTopBox)
			{
				_buttonObject.SetActive(false);
                // _textObject is optional, so every use of it is checked for null.
                if (_textObject != null)
                {
                    if (_showNothingOnAppleTV)
                    {
                        _textObject.SetActive(false);
                    }
                    else
                    {
                        _textObject.SetActive(true);
                    }
                }
            }
			else
			{
                if (_textObject != null)
                {
                    _textObject.SetActive(false);
                }
                _buttonObject.SetActive(true);
			}
		}
	}
	
	public void OpenExternalLink()
	{
		Application.OpenURL(_outsideLink);

		Debug.Log("Opening page " + _outsideLink);
	}
}
