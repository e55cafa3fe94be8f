/*
 * Forwards begin-drag, drag and end-drag events received on the banner to the assigned ScrollRect,
 * so a drag that starts on the banner scrolls the pack list. When no ScrollRect is assigned, each
 * event is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class PackSelectBannerComponent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] protected ScrollRect _scrollRect;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (_scrollRect != null)
        {
            _scrollRect.OnBeginDrag(eventData);
        }
    }

    public void OnDrag (PointerEventData eventData)
    {
        if (_scrollRect != null)
        {
            _scrollRect.OnDrag(eventData);
        }
    }

    public void OnEndDrag (PointerEventData eventData) 
    {
        if (_scrollRect != null)
        {
            _scrollRect.OnEndDrag(eventData);
        }
    }
}
