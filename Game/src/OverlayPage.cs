/*
 * Lets an overlay close itself on a close button release or on any click, popping it from the page
 * manager only while _interactable is set. Init stretches the scrim to the background before the
 * base setup runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OverlayPage : ConnectionPage, IPointerClickHandler
{
    [SerializeField] protected Image _scrim;

    public override void Init()
    {
        WorldspaceCanvasCameraFitter.FitToBackground(_scrim.rectTransform, SOLBEZODisplayType.Primary);

        base.Init();
    }

    private void Update()
    {
        if (Input.GetButtonUp(CloseButton.GetCloseButtonString()))
        {
            TryPopPage();
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        TryPopPage();
    }

    protected void TryPopPage()
    {
        if (_interactable)
        {
            ConnectionPageManager.Singleton().PopPage();
        }
    }
}
