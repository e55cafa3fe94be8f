/*
 * A ScrollRect whose drag handling runs only while InteractivityHelper allows the element. It
 * raises BeginDrag before the base drag starts and EndDrag after it finishes.
 * GetOnScreenScrollGoals works out, per axis, where the scroll should go so that a given child
 * rect lies inside the viewport, and returns null for an axis that needs no scrolling.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DisplayDeviceMenuScrollRect : ScrollRect
{
    public System.Action BeginDrag = delegate { };

    public System.Action EndDrag = delegate { };

    protected bool ShouldBeInteractable()
    {
        return InteractivityHelper.ElementShouldBeInteractable(transform);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (ShouldBeInteractable())
        {
            BeginDrag();
            base.OnBeginDrag(eventData);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (ShouldBeInteractable())
        {
            base.OnEndDrag(eventData);
            EndDrag();
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (ShouldBeInteractable())
        {
            base.OnDrag(eventData);
        }
    }

    /// <summary>
    /// Normalized positions from Mathf.InverseLerp, so each lies between 0 and 1; null means that
    /// axis already shows the target.
    /// </summary>
    public struct ScrollGoals
    {
        public float? horizontal;
        public float? vertical;
    }

    protected struct SelectedObjectBounds
    {
        public float leftBound;
        public float rightBound;
        public float topBound;
        public float bottomBound;
    }

    public ScrollGoals GetOnScreenScrollGoals(RectTransform rectTransform, float horizontalSpacing = 0f, float verticalSpacing = 0f)
    {
        ScrollGoals scrollGoals = new ScrollGoals();
        scrollGoals.horizontal = null;
        scrollGoals.vertical = null;

        Vector2 viewportRect = new Vector2(this.viewport.rect.width, this.viewport.rect.height);
        Vector2 contentRect = new Vector2(this.content.rect.width, this.content.rect.height);
        Vector2 anchoredPosition = this.content.anchoredPosition;

        Vector2 imageRect = new Vector2(rectTransform.rect.width, rectTransform.rect.height);
        Vector2 imageAnchoredPos = rectTransform.anchoredPosition;

        SelectedObjectBounds selectedObjectBounds = new SelectedObjectBounds();
        // The target's edges treat its anchoredPosition as its centre, widened on each side by the
        // given spacing.
        selectedObjectBounds.leftBound = imageAnchoredPos.x - imageRect.x / 2f - horizontalSpacing;
        selectedObjectBounds.rightBound = imageAnchoredPos.x + imageRect.x / 2f + horizontalSpacing;
        selectedObjectBounds.bottomBound = imageAnchoredPos.y - imageRect.y / 2f - verticalSpacing;
        selectedObjectBounds.topBound = imageAnchoredPos.y + imageRect.y / 2f + verticalSpacing;

        SelectedObjectBounds screenBounds = new SelectedObjectBounds();
        // The viewport's edges in the same frame: the negated content offset plus half the content
        // size, spanning one viewport size.
        screenBounds.leftBound = -anchoredPosition.x + contentRect.x / 2f;
        screenBounds.rightBound = (-anchoredPosition.x + contentRect.x / 2f) + viewportRect.x;
        screenBounds.bottomBound = -anchoredPosition.y + contentRect.y / 2f;
        screenBounds.topBound = (-anchoredPosition.y + contentRect.y / 2f) + viewportRect.y;

        float minHorizontalOffset = contentRect.x / 2f;
        float maxHorizontalOffset = viewportRect.x - contentRect.x / 2f;

        float minVerticalOffset = contentRect.y / 2f;
        float maxVerticalOffset = viewportRect.y - contentRect.y / 2f;

        ScrollGoals scrollGoalEndPositions = new ScrollGoals();
        scrollGoalEndPositions.horizontal = null;
        scrollGoalEndPositions.vertical = null;

        //scroll horizontal
        if (selectedObjectBounds.leftBound < screenBounds.leftBound)
        {
            scrollGoalEndPositions.horizontal = selectedObjectBounds.leftBound + viewportRect.x / 2f;
        }
        else if (selectedObjectBounds.rightBound > screenBounds.rightBound)
        {
            scrollGoalEndPositions.horizontal = selectedObjectBounds.rightBound - viewportRect.x / 2f;
        }

        //Scroll vertical
        if (selectedObjectBounds.bottomBound < screenBounds.bottomBound)
        {
            scrollGoalEndPositions.vertical = selectedObjectBounds.bottomBound + viewportRect.y / 2f;
        }
        else if (selectedObjectBounds.topBound > screenBounds.topBound)
        {
            scrollGoalEndPositions.vertical = selectedObjectBounds.topBound - viewportRect.y / 2f;
        }

        if (scrollGoalEndPositions.horizontal != null)
        {
            // Worked example: viewport 400 wide, content 1000 wide, content anchoredPosition.x 0,
            // target centred at 200 and 100 wide. The viewport spans 500 to 900 and the target's
            // left edge of 150 lies past it, so the goal centre is 350. The biased position is 200
            // - 350 + 500 = 350, and InverseLerp(500, -100, 350) gives 0.25.
            float biasedHorizontalStartPosition = viewportRect.x / 2f - (float)scrollGoalEndPositions.horizontal + contentRect.x / 2f;
            scrollGoals.horizontal = Mathf.InverseLerp(minHorizontalOffset, maxHorizontalOffset, biasedHorizontalStartPosition);
        }

        if (scrollGoalEndPositions.vertical != null)
        {
            float biasedVerticalStartPosition = viewportRect.y / 2f - (float)scrollGoalEndPositions.vertical + contentRect.y / 2f;
            scrollGoals.vertical = Mathf.InverseLerp(minVerticalOffset, maxVerticalOffset, biasedVerticalStartPosition);
        }

        return scrollGoals;
    }
}
