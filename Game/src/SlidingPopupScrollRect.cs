/*
 * A ScrollRect that passes its drag begin, drag and end events on to the base class and then to
 * public delegates, along with the current normalizedPosition. It also reports clicks on its own
 * background. Each handler does nothing while InteractivityHelper says the element should not be
 * interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlidingPopupScrollRect : ScrollRect, IPointerClickHandler
{
    /// <summary>
    /// Set between OnBeginDrag and OnEndDrag, so a click that ends a drag is not reported as a
    /// background click.
    /// </summary>
    protected bool _beingDragged = false;

    protected bool ShouldBeInteractable()
    {
        return InteractivityHelper.ElementShouldBeInteractable(transform);
    }

    #region Events
    /// <summary>
    /// Empty default delegates let these be invoked with no subscribers.
    /// </summary>
    public System.Action<PointerEventData, Vector2> OnBeginDragAction = delegate(PointerEventData a, Vector2 b) { };
    public System.Action<PointerEventData, Vector2> OnDragAction = delegate(PointerEventData a, Vector2 b) { };
    public System.Action<PointerEventData, Vector2> OnEndDragAction = delegate(PointerEventData a, Vector2 b) { };
    public System.Action<PointerEventData> OnBackgroundClicked = delegate(PointerEventData a) { };
    #endregion // Events


    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (ShouldBeInteractable() == true)
        {
            base.OnBeginDrag(eventData);

            _beingDragged = true;
            OnBeginDragAction(eventData, normalizedPosition);
        }
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (ShouldBeInteractable() == true)
        {
            base.OnDrag(eventData);

            OnDragAction(eventData, normalizedPosition);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (ShouldBeInteractable() == true)
        {
            base.OnEndDrag(eventData);

            _beingDragged = false;
            OnEndDragAction(eventData, normalizedPosition);
        }
    }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // A rawPointerPress equal to this object means the press hit the scroll rect itself rather
        // than a child element.
        if (ShouldBeInteractable() && eventData.rawPointerPress == gameObject && !_beingDragged)
        {
            OnBackgroundClicked(eventData);
        }
    }
}
