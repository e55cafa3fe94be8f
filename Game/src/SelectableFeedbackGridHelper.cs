/*
 * Moves the children of a layout group that hold NavigationButtons out to a separate popout layer,
 * leaving an empty placeholder in the grid so the layout still places and sizes them.
 * ProcessChildrenChanged does the work. It maps each button to its direct child of the layout
 * group and skips any that are already tracked. It drops trackers whose moved child is no longer
 * under the popout layer, inserts a placeholder at each new child's old sibling index and moves
 * that child out. After a forced canvas update, each moved child takes its placeholder's size and
 * world position. The component also runs in edit mode.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SelectableFeedbackGridHelper : MonoBehaviour
{
    /// <summary>
    /// Pairs a placeholder left inside the layout group with the child that was moved to the popout
    /// layer.
    /// </summary>
    protected class PopoutTracker
    {
        public RectTransform trackingRect;
        public RectTransform navigationButtonParentRect;

        public PopoutTracker(RectTransform _trackingRect, RectTransform _navigationButtonParentRect)
        {
            trackingRect = _trackingRect;
            navigationButtonParentRect = _navigationButtonParentRect;
        }
    }

    /// <summary>
    /// A pending move found during the scan, where siblingIndex is the child's slot under the
    /// layout group before it moves.
    /// </summary>
    protected class NavigationButtonPopoutData
    {
        public NavigationButton navigationButton;
        public RectTransform parentRect;
        public int siblingIndex;
    }

	/// <summary>
	/// Filled by Start from a LayoutGroup on this same GameObject.
	/// </summary>
	[SerializeField, HideInInspector]
	protected LayoutGroup _layoutGroup;
    [SerializeField, Tooltip("This will be the parent of all SelectableFeedback gameobjects.")]
    protected RectTransform _popoutLayer;

	/// <summary>
	/// Kept between calls so children that are already popped out are not moved a second time.
	/// </summary>
	protected List<PopoutTracker> _popoutTrackers = new List<PopoutTracker>();

    /// <summary>
    /// The four fields below are scratch values reused inside the loops of ProcessChildrenChanged.
    /// </summary>
    protected Transform _childTransformInProcessing;
    protected RectTransform _rectTransformInProcessing;
    protected PopoutTracker _popoutTrackerInProcessing;
    protected NavigationButton _navigationButtonInProcessing;

    protected List<NavigationButton> _newlyDetectedNavigationButtons = new List<NavigationButton>();
    protected List<RectTransform> _popoutChildRectTransforms = new List<RectTransform>();
    protected List<NavigationButtonPopoutData> _navigationButtonsToPopout = new List<NavigationButtonPopoutData>();
    protected List<PopoutTracker> _unusedTrackers = new List<PopoutTracker>();

    protected void Start()
    {
        _layoutGroup = GetComponent<LayoutGroup>();
        if (Application.isPlaying)
        {
            // In edit mode the list keeps whatever earlier calls built.
            _popoutTrackers.Clear();
        }
    }

    public void ProcessChildrenChanged()
	{
        bool hasLayoutGroup = HasLayoutGroup();
        bool hasPopoutLayer = HasPopoutLayer();

        if (hasLayoutGroup && hasPopoutLayer)
        {
            // Forces a layout pass so the hierarchy and rects read below are current.
            Canvas.ForceUpdateCanvases();

            _newlyDetectedNavigationButtons.Clear();
            _popoutChildRectTransforms.Clear();
            _navigationButtonsToPopout.Clear();
            _unusedTrackers.Clear();

            // Passing true includes inactive buttons as well.
            transform.GetComponentsInChildren<NavigationButton>(true, _newlyDetectedNavigationButtons);
            _popoutLayer.GetComponentsInChildren<RectTransform>(true, _popoutChildRectTransforms);

            for (int i = 0; i < _newlyDetectedNavigationButtons.Count; i++)
            {
                // Climbs from the button to the ancestor directly under the layout group. Several
                // buttons inside one cell map to the same cell, and the Exists check keeps that
                // cell to one entry.
                _rectTransformInProcessing = GetParentRectTransformBeneathObject(_newlyDetectedNavigationButtons[i].transform as RectTransform, _layoutGroup.gameObject);
                _popoutTrackerInProcessing = _popoutTrackers.Find(popoutTracker => popoutTracker.navigationButtonParentRect == _rectTransformInProcessing);
                if (_popoutTrackerInProcessing == null && !_navigationButtonsToPopout.Exists(data => data.parentRect == _rectTransformInProcessing))
                {
                    NavigationButtonPopoutData navigationButtonPopoutData = new NavigationButtonPopoutData();
                    navigationButtonPopoutData.navigationButton = _newlyDetectedNavigationButtons[i];
                    navigationButtonPopoutData.parentRect = _rectTransformInProcessing;
                    navigationButtonPopoutData.siblingIndex = _rectTransformInProcessing.GetSiblingIndex();

                    _navigationButtonsToPopout.Add(navigationButtonPopoutData);
                }
            }

            // Pending moves are handled in ascending order of their original slot.
            _navigationButtonsToPopout = _navigationButtonsToPopout.OrderBy(container => container.siblingIndex).ToList();

            for (int i = 0; i < _popoutTrackers.Count; i++)
            {
                // A tracker is dropped when its child is no longer anywhere under the popout
                // layer, and its placeholder is destroyed with it.
                if (!_popoutChildRectTransforms.Contains(_popoutTrackers[i].navigationButtonParentRect))
                {
                    _unusedTrackers.Add(_popoutTrackers[i]);
                }
            }

            for (int i = _unusedTrackers.Count - 1; i >= 0; i--)
            {
                // Trackers whose tracking object is already gone are only dropped from the list.
                if (_unusedTrackers[i].trackingRect != null)
                {
                    Destroy(_unusedTrackers[i].trackingRect.gameObject);
                }
                _popoutTrackers.Remove(_unusedTrackers[i]);
            }

            for (int i = 0; i < _navigationButtonsToPopout.Count; i++)
            {
                GameObject trackerGO = new GameObject("Tracker For: " + _navigationButtonsToPopout[i].navigationButton.name);
                RectTransform rectTransformProcessing = trackerGO.AddComponent<RectTransform>();
                rectTransformProcessing.SetParent(_layoutGroup.transform, false);
                // The placeholder goes in before the child leaves, so the child count is the same
                // after each step and later recorded indices still point at the right slots.
                rectTransformProcessing.SetSiblingIndex(_navigationButtonsToPopout[i].siblingIndex);

                // Passing false keeps the child's local values rather than its world placement.
                _navigationButtonsToPopout[i].parentRect.SetParent(_popoutLayer, false);

                // Copying any LayoutElement onto the placeholder makes the layout size the empty
                // slot as it sized the child.
                LayoutElement originalLayoutElement = _navigationButtonsToPopout[i].parentRect.GetComponent<LayoutElement>();

                PopoutTracker newPopoutTracker = new PopoutTracker(rectTransformProcessing, _navigationButtonsToPopout[i].parentRect);

                if (originalLayoutElement != null)
                {
                    LayoutElement trackerLayoutElement = trackerGO.AddComponent<LayoutElement>();
                    CopyComponentHelper.CopyLayoutElementFrom(trackerLayoutElement, originalLayoutElement);

                    // We already have tracked the values of this LayoutElement so we don't want it to add them again
                    Destroy(originalLayoutElement);
                }

                _popoutTrackers.Add(newPopoutTracker);
            }

            for (int i = 0; i < _popoutTrackers.Count; i++)
            {
                // Each placeholder's active state follows its child's own activeSelf, so a hidden
                // child leaves no gap in the layout.
                _popoutTrackers[i].trackingRect.gameObject.SetActive(_popoutTrackers[i].navigationButtonParentRect.gameObject.activeSelf);
            }

            // Update the canvases one more time to make sure all the visuals are actually updated
            Canvas.ForceUpdateCanvases();

            for (int i = 0; i < _popoutTrackers.Count; i++)
            {
                RectTransform actionButtonTransform = _popoutTrackers[i].navigationButtonParentRect;
                RectTransform trackerTransform = _popoutTrackers[i].trackingRect;

                // Copying the size and world position makes each popped-out child cover its slot
                // in the grid.
                actionButtonTransform.sizeDelta = trackerTransform.sizeDelta;
                actionButtonTransform.position = trackerTransform.position;
            }
        }
    }

	/// <summary>
	/// Logs an error and returns false when Start found no LayoutGroup.
	/// </summary>
	protected bool HasLayoutGroup()
	{
        if (_layoutGroup != null)
        {
            return true;
        }

        Debug.LogError("Cannot use this component without also attaching a LayoutGroup variant component (GridLayoutGroup, VerticalLayoutGroup, and HorizontalLayoutGroup)");
        return false;
    }

    protected bool HasPopoutLayer()
    {
        if (_popoutLayer != null)
        {
            return true;
        }

        Debug.LogError("Cannot use this component without referencing a popout layer RectTransform.");
        return false;
    }

    /// <summary>
    /// Walks up the hierarchy recursively and returns the RectTransform whose parent is
    /// parentObject, so button, then cell, then grid returns cell. It stops and returns the current
    /// transform when the parent is not a RectTransform.
    /// </summary>
    protected RectTransform GetParentRectTransformBeneathObject(RectTransform rectTransform, GameObject parentObject)
    {
        if (rectTransform.parent is RectTransform)
        {
            if (rectTransform.parent.gameObject == parentObject)
            {
                return rectTransform;
            }

            if (rectTransform.parent == null)
            {
                Debug.LogError("Reached top of hierarchy without finding the provided parentObject " + parentObject.name);
                return rectTransform;
            }

            return GetParentRectTransformBeneathObject(rectTransform.parent as RectTransform, parentObject);
        }

        return rectTransform;
    }
}
