/*
 * A page in the connection flow. It keeps the definition it was created from and switches input on
 * or off through its CanvasGroup. On Init it shows or hides the shared room-code entry based on
 * that definition, so SetDefinition must run first.
 */
using UnityEngine;

public class ConnectionPage : RectTransformBehaviour
{
    [Header("Connection Page References")]
    [SerializeField]
    protected CanvasGroup _canvasGroup = null;

    protected ConnectionPageConfig.ConnectionPageDefintion _myDefintion = null;
    protected bool _interactable = false;

    public CanvasGroup canvasGroup { get { return _canvasGroup; } }

    public void SetDefinition(ConnectionPageConfig.ConnectionPageDefintion definition)
    {
        this._myDefintion = definition;
    }

    public void SetInteractable(bool value)
    {
        _interactable = value;

        _canvasGroup.interactable = value;
        _canvasGroup.blocksRaycasts = value;
    }

    public virtual void Init()
    {
        // Overlay pages skip this step, so the code entry keeps whatever state the page beneath
        // gave it.
        if (!(this is OverlayPage))
        {
            if (_myDefintion.showCodeEntry)
            {
                ConnectionPageManager.Singleton().codeEntry.ShowHalf();
            }
            else
            {
                ConnectionPageManager.Singleton().codeEntry.Hide();
            }
        }
    }
}
