/*
 * A player photo display with a serialized CanvasGroup, exposed read-only through canvasGroup.
 */
using UnityEngine;

public class PlayerPhotoParticle : PlayerPhotoDisplay
{
    #region Serialized
    [SerializeField]
    protected CanvasGroup _canvasGroup = null;

    #endregion // Serialized


    public CanvasGroup canvasGroup
    {
        get { return _canvasGroup; }
    }
}
