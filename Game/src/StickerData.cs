using System;
using UnityEngine;

/// <summary>
/// This class is meant to hold saved data about a sticker: its ID, placement, layering and state.
/// </summary>
[Serializable]
public class StickerData
{
    /// <summary>
    /// This is the serialized ID that is associated with this serialized sticker.
    /// </summary>
    public int stickerID;

    /// <summary>
    /// This is the serialized position of the sticker
    /// </summary>
    public Vector2 position;

    /// <summary>
    /// This is the serialized scale of the sticker
    /// </summary>
    public Vector2 scale;

    /// <summary>
    /// This is the serialized rotation of the sticker
    /// </summary>
    public float rotation;

    /// <summary>
    /// The index is only changed through SetLayeringIndex, so OnLayeringIndexChanged sees every
    /// change.
    /// </summary>
    protected int _layeringIndex;
    public int layeringIndex { get { return _layeringIndex; } }

    /// <summary>
    /// This is the serialized option for if the sticker has been stuck to the photo or not. The default is false.
    /// </summary>
    public bool stuckToPhoto;

    /// <summary>
    /// This is the newly earned status of the sticker. It is true unless otherwise specified.
    /// </summary>
    public bool newlyEarned;

    /// <summary>
    /// An empty delegate lets the event be invoked without a null check.
    /// </summary>
    public Action<int> OnLayeringIndexChanged = delegate { };

    public StickerData(int stickerID, int layeringIndex, Vector2 position = default(Vector2), Vector2 scale = default(Vector2), float rotation = 0.0f, bool stuckToPhoto = false, bool newlyEarned = true)
    {
        this.stickerID = stickerID;
        // The constructor sets the index directly, so no change event fires for the initial value.
        _layeringIndex = layeringIndex;
        this.position = position;

        // A default (0, 0) scale would make the sticker invisible, so it is replaced with (1, 1).
        if (scale == default(Vector2))
            this.scale = new Vector2(1f, 1f);
        else
            this.scale = scale;

        this.rotation = rotation;
        this.stuckToPhoto = stuckToPhoto;
        this.newlyEarned = newlyEarned;
    }

    public void SetLayeringIndex(int index)
    {
        // Setting the same index again does not raise the event.
        if (index != layeringIndex)
        {
            _layeringIndex = index;
            OnLayeringIndexChanged(_layeringIndex);
        }
    }
}
