/*
 * Lets one finger drag a sticker through UI pointer events, while Update reads a second raw touch
 * to rotate it by how far that finger has turned around the sticker's centre. A static count of
 * registered touches across stickers gates the two-finger mode. Each change is written into the
 * sticker data and pushed through SetPlacement: reliably on grab and release, and as grabbed on
 * every move. On release, the sticker counts as stuck to the photo when its edge lies within 50
 * units of the parent's origin.
 */
#pragma warning disable 0108

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class TouchableStickerDisplay : DynamicStickerDisplay, IPointerDownHandler, IDragHandler, IPointerUpHandler {

    protected PointerEventData _finger1TouchData;
    protected Vector2 _finger1TouchOffset = Vector2.zero;

    protected bool _finger2Down;
    protected Vector2 _finger2DownPosition = Vector2.zero;
    protected float _finger2DownDistance;

    protected Touch _finger2TouchData;

    protected float _finger2DownAngle;

    protected Vector2 _finger2DownStartScale = Vector2.one;
    protected float _finger2DownStartRotation;

    void Update() {
        // Two-finger mode needs exactly two touches, a first finger on this sticker, and fewer
        // than two touches registered by stickers overall.
        if (Input.touchCount > 1 && Input.touchCount < 3 && _finger1TouchData != null && StickerPlacementTouchInput.registeredTouches < 2) {
            for (int i = 0; i < Input.touches.Length; i++) {
                if (Input.touches[i].fingerId != _finger1TouchData.pointerId) {
                    // Baselines are taken on the first frame only, so later rotation is relative
                    // to where the second finger started.
                    if (!_finger2Down) {
                        _finger2Down = true;
                        _finger2DownPosition = ConvertPointerPositionToLocal(Input.touches[i].position);
                        _finger2DownDistance = Vector2.Distance(rectTransform.localPosition, ConvertPointerPositionToLocal(Input.touches[i].position));

                        Vector2 diff = ConvertPointerPositionToLocal(Input.touches[i].position) - new Vector2(rectTransform.localPosition.x, rectTransform.localPosition.y);
                        _finger2DownAngle = Mathf.Atan2(diff.y, diff.x);

                        _finger2DownStartScale = rectTransform.localScale;
                        _finger2DownStartRotation = rectTransform.localRotation.eulerAngles.z;
                    }

                    _finger2TouchData = Input.touches[i];

                    StickerPlacementAdjusted(false, true);
                    break;
                }
            }
        } else {
            // Dropping below two touches ends two-finger mode, so the next second finger takes
            // fresh baselines.
            _finger2Down = false;
        }
    }

    protected void UpdateFinger1TouchData (PointerEventData eventData) {
        if (_finger1TouchData == null) {
            StickerPlacementTouchInput.registeredTouches++;
            // The offset between the press point and the sticker's position keeps the sticker from
            // jumping to the finger. A press 20 units right of centre gives an offset of (20, 0),
            // which every later position subtracts.
            _finger1TouchOffset = ConvertPointerPositionToLocal(eventData.pressPosition) - new Vector2(transform.localPosition.x, transform.localPosition.y);

            Debug.Log (_finger1TouchOffset);
        }

        _finger1TouchData = eventData;
    }

    public void OnPointerDown (PointerEventData eventData) {

        // A press from the tracked second finger must not start a drag.
        if ( !_finger2Down || (_finger2Down && eventData.pointerId != _finger2TouchData.fingerId) ) {
            // Handle finger 1 registeration
            if (_finger1TouchData == null) {

                UpdateFinger1TouchData (eventData);

                BeginMovement ();
                StickerPlacementAdjusted (true, true);
            }
        }
    }

    public void OnDrag (PointerEventData eventData) {
        // Only the first finger's pointer moves the sticker. If none is tracked yet, this call
        // registers the pointer.
        if ( (!_finger2Down || (_finger2Down && eventData.pointerId != _finger2TouchData.fingerId)) && (_finger1TouchData == null || eventData.pointerId == _finger1TouchData.pointerId) ) {

            UpdateFinger1TouchData(eventData);

            StickerPlacementAdjusted(false, true);
        }
    }

    public void OnPointerUp (PointerEventData eventData) {
        if ( (!_finger2Down || (_finger2Down && eventData.pointerId != _finger2TouchData.fingerId)) && (_finger1TouchData == null || eventData.pointerId == _finger1TouchData.pointerId) ) {

            UpdateFinger1TouchData(eventData);

            StickerPlacementTouchInput.registeredTouches--;

            // The final update is sent reliably with grabbed false, and its stuck result decides
            // how EndMovement finishes.
            bool stuckToPhoto = StickerPlacementAdjusted (true, false);

            _finger1TouchData = null;

            EndMovement (stuckToPhoto);
        }
    }

    public Vector2 ConvertPointerPositionToLocal(Vector2 position) {
        // Results share the parent's local space with localPosition, so positions and offsets can
        // be subtracted directly.
        return transform.parent.InverseTransformPoint(position.x, position.y, 0);
    }

    protected bool StickerPlacementAdjusted (bool networkReliable = false, bool grabbed = false) {
        Vector2 adjustedPosition = ConvertPointerPositionToLocal(_finger1TouchData.position) - _finger1TouchOffset;
        Vector2 adjustedScale = rectTransform.localScale;
        float adjustedRotation = rectTransform.localRotation.eulerAngles.z;

        if (_finger2Down) {

            Vector2 diff = ConvertPointerPositionToLocal(_finger2TouchData.position) - new Vector2(rectTransform.localPosition.x, rectTransform.localPosition.y);
            float angle = Mathf.Atan2(diff.y, diff.x);

            angle = angle - _finger2DownAngle;
            angle = Mathf.Rad2Deg * angle;

            // Rotation adds the change in the second finger's angle to the starting rotation. If
            // the finger moves from directly right of the centre (0 rad) to directly above it
            // (π/2), 90° is added.
            adjustedRotation = angle + _finger2DownStartRotation;

        }

        // The half width is scaled by x only. Width 100 at scale 1 gives an edge of 50, so a
        // centre 90 units out gives 90 - 50 = 40 ≤ 50, which counts as stuck.
        float stickerEdge = rectTransform.rect.width / 2f * adjustedScale.x;

        float distanceFromCenter = Vector2.Distance(Vector2.zero, adjustedPosition);
        bool stuckToPhoto = (distanceFromCenter - stickerEdge) <= 50;
        _stickerData.SetLayeringIndex(0);
        _stickerData.position = adjustedPosition;
        _stickerData.rotation = adjustedRotation;
        _stickerData.scale = adjustedScale;
        SetPlacement(networkReliable, grabbed);
        return stuckToPhoto;
    }

    public override void ToggleTouchable (bool touchable) {
        // raycastTarget controls whether pointer events can reach this sticker at all.
        image.raycastTarget = touchable;
        base.ToggleTouchable (touchable);
    }
}
