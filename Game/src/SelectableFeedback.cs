/*
 * Forwards UI selection events from this object to its UIScreen, which is set in the inspector or,
 * if left empty, looked up among the parents at Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectableFeedback : RectTransformBehaviour, ISelectHandler
{
    [SerializeField]
	protected UIScreen _uiScreen;


    public UIScreen uiScreen
    {
        get { return _uiScreen; }
    }

	private void Start()
	{
		SetUIScreen();
	}

	private void SetUIScreen()
	{
		if (_uiScreen == null)
		{
            _uiScreen = GetComponentInParent<UIScreen>();
		}
	}

    public void OnSelect(BaseEventData data)
    {
        _uiScreen.HandleGameObjectSelected(gameObject);
    }
}
