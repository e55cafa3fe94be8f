/*
 * Adds a movement event to the basic sticker view. Each placement update first reports the sticker
 * data and the reliable and grabbed flags to OnStickerMoved, then applies the transform. The grab,
 * movement and touch hooks do nothing at this level.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class DynamicStickerDisplay : StickerDisplay
{
    /// <summary>
    /// Starts as an empty lambda, so SetPlacement can invoke it with no subscribers and no null
    /// check.
    /// </summary>
    public System.Action<StickerData, bool, bool> OnStickerMoved = (a, b, c) => { };

    protected DynamicStickerDisplay() : base() { }

    public override void SetPlacement(bool reliable = false, bool grabbed = false)
    {
        OnStickerMoved(_stickerData, reliable, grabbed);
        base.SetPlacement(reliable, grabbed);
    }

    public virtual void UpdateGrabState(bool stuckToPhoto, bool grabbed) { }
    protected virtual void BeginMovement() { }
    protected virtual void EndMovement(bool stuckToPhoto) { }
    public virtual void ToggleTouchable(bool touchable) { }
}
