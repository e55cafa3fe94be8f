/*
 * Keeps an ordered list of emoji entries alongside a layout grid of invisible anchors, one anchor
 * per entry. The grid sizes and places the anchors, while each entry is parented to this container
 * outside the layout and follows its anchor in its own Update, so entries glide when the grid
 * reflows. Adds, removals, migrations and clears update the list and then call
 * RecalculateEmojiGrid with the new count, which can raise second-row events that this class
 * relays outward. Awake must cache the scale filler before the grid, because the grid is looked up
 * on the filler's scaled child rect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The UniformScaleFiller's scaled child rect is where CacheEmojiDisplayGrid looks for the
/// EmojiDisplayGrid.
/// </summary>
[RequireComponent(typeof(RectTransform), typeof(UniformScaleFiller))]
public class EmojiDisplayContainer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected EmojiDisplayGridEntry _emojiDisplayGridEntryPrefab;
    [SerializeField] protected EmojiGridAnchor _emojiGridAnchorPrefab;

    [Header("Transparent Intro Emoji Settings")]
    [SerializeField] protected bool _useTransparentEmojisDuringIntro;
    [SerializeField] protected float _transparentEmojiOpacity;
    [SerializeField] protected float _transparentEmojiAnimateTime;

    [HideInInspector, SerializeField] private UniformScaleFiller _uniformScaleFiller;
    [HideInInspector, SerializeField] private RectTransform _emojiGridRect;
    [HideInInspector, SerializeField] private EmojiDisplayGrid _emojiDisplayGrid;

    /// <summary>
    /// SetEmojiOpaque clears this; while it is true, new entries are created transparent.
    /// </summary>
    protected bool _emojiNotSeenByGuessers = true;
    protected List<EmojiDisplayGridEntry> _emojiDisplayGridEntries = new List<EmojiDisplayGridEntry>();
    public List<EmojiDisplayGridEntry> emojiDisplayGridEntries { get { return this._emojiDisplayGridEntries; } }

    /// <summary>
    /// Each event starts with an empty delegate so it can be invoked without a null check.
    /// </summary>
    public System.Action OnReachedZeroEmojis = delegate { };
    public System.Action OnReachedFirstEmoji = delegate { };
    public System.Action OnSecondRowAdded = delegate { };
    public System.Action OnSecondRowRemoved = delegate { };

    protected override void Awake()
    {
        base.Awake();

        CacheUniformScaleFiller();
        CacheEmojiDisplayGrid();
    }

    /// <summary>
    /// Refreshes the cached scaled child rect. If the rect has changed, the cached grid is dropped
    /// so that CacheEmojiDisplayGrid looks it up again on the new rect.
    /// </summary>
    public void CacheUniformScaleFiller()
    {
        if (_uniformScaleFiller == null)
        {
            _uniformScaleFiller = GetComponent<UniformScaleFiller>();
        }
        if (_uniformScaleFiller != null)
        {
            if (_emojiGridRect != _uniformScaleFiller.childRectToScale)
            {
                _emojiDisplayGrid = null;
                _emojiGridRect = _uniformScaleFiller.childRectToScale;
            }
            else if (_emojiGridRect == null)
            {
                _emojiGridRect = _uniformScaleFiller.childRectToScale;
            }
        }
        else
        {
            _emojiGridRect = null;
            _emojiDisplayGrid = null;
        }
    }

    /// <summary>
    /// Looks up the grid only when none is cached, then subscribes to the grid's row events so they
    /// can be relayed.
    /// </summary>
    public void CacheEmojiDisplayGrid()
    {
        if (_uniformScaleFiller != null && _emojiGridRect != null && _emojiDisplayGrid == null)
        {
            _emojiDisplayGrid = _emojiGridRect.GetComponent<EmojiDisplayGrid>();
            if (_emojiDisplayGrid == null)
            {
                Debug.LogWarning("The Scaled Child Rect Attached to this Object's Uniform Scale Filler must have an EmojiDisplayGrid component.");
            }
        }

        _emojiDisplayGrid.OnSecondRowAdded += HandleOnGridSecondRowAdded;
        _emojiDisplayGrid.OnSecondRowRemoved += HandleOnGridSecondRowRemoved;
    }

    /// <summary>
    /// Creates an anchor in the grid and an entry under this container, then snaps the entry onto
    /// the anchor and plays its scale-in. If the caller passes displayID, that ID is used;
    /// otherwise a new one is generated.
    /// </summary>
    public virtual EmojiDisplayGridEntry InstantiateEmoji(EmojiDatabaseEntry emojiDatabaseEntry, bool typer, int? displayID = null)
    {
        // Create Grid GameObject
        EmojiGridAnchor gridAnchor = _emojiDisplayGrid.InstantiateEmojiGridAnchor(_emojiGridAnchorPrefab);
        
        // Create EmojiDisplayGridEntry GameObject
        EmojiDisplayGridEntry displayGridEntry = Instantiate(_emojiDisplayGridEntryPrefab);
        if (_useTransparentEmojisDuringIntro && _emojiNotSeenByGuessers)
        {
            displayGridEntry.SetTransparent(_transparentEmojiOpacity);
        }
        _emojiDisplayGridEntries.Add(displayGridEntry);
        
        // Recalculating after the add sizes the cells for the new count and may raise
        // OnSecondRowAdded.
        _emojiDisplayGrid.RecalculateEmojiGrid(_emojiDisplayGridEntries.Count);

        if (typer == false)
        {
            AudioManager.Singleton().gameplay.TypeEmoji_GuesserOnly(_displayType);
        }

        // Initialize Gameobject
        if (displayID == null)
        {
            displayGridEntry.Init(emojiDatabaseEntry, gridAnchor);
        }
        else
        {
            displayGridEntry.Init(emojiDatabaseEntry, gridAnchor, displayID.Value);
        }
        // Parenting the entry to the container rather than the grid keeps it out of the layout;
        // only its anchor is laid out.
        displayGridEntry.rectTransform.SetParent(rectTransform, false);
        // Tracking instantly forces a canvas update, so the new anchor already has its layout
        // position when the entry snaps to it.
        displayGridEntry.TrackGridAnchor(true);
        displayGridEntry.ScaleIn();

        // Raise Flag if it was the first emoji
        if (_emojiDisplayGridEntries.Count == 1)
        {
            ReachedFirstEmoji();
        }
        return displayGridEntry;
    }

    /// <summary>
    /// Entries move in list order, so they keep their relative order and land after any entries
    /// this container already holds.
    /// </summary>
    public void MigrateAllEmoji(EmojiDisplayContainer previousEmojiDisplayContainer)
    {
        // We need to create a temporary copy of the emoji list because the original list will be modified whilst iterating
        List<EmojiDisplayGridEntry> emojiDisplayGridEntriesCopy = new List<EmojiDisplayGridEntry>();
        emojiDisplayGridEntriesCopy.AddRange(previousEmojiDisplayContainer._emojiDisplayGridEntries);

        // Migrate each emoji entry one by one
        for (int i = 0; i < emojiDisplayGridEntriesCopy.Count; ++i)
        {
            MigrateSingleEmoji(emojiDisplayGridEntriesCopy[i], previousEmojiDisplayContainer);
        }
    }

    /// <summary>
    /// Moves one entry and its anchor between containers. The list change comes first, then the
    /// anchor joins this grid and the grid is resized for the new count before the entry is
    /// reparented.
    /// </summary>
    public void MigrateSingleEmoji(EmojiDisplayGridEntry emojiDisplayGridEntry, EmojiDisplayContainer previousEmojiDisplayContainer)
    {
        previousEmojiDisplayContainer._emojiDisplayGridEntries.Remove(emojiDisplayGridEntry);
        _emojiDisplayGridEntries.Add(emojiDisplayGridEntry);

        emojiDisplayGridEntry.trackedGridAnchor.rectTransform.SetParent(_emojiDisplayGrid.transform);
        _emojiDisplayGrid.RecalculateEmojiGrid(_emojiDisplayGridEntries.Count);
        // Passing true keeps the entry's world position, so it glides from where it was to its new
        // anchor instead of jumping.
        emojiDisplayGridEntry.rectTransform.SetParent(rectTransform, true);
        // Reparenting with the world position kept adjusts local scale to preserve world size.
        // Both scales are reset to one so that the entry's size comes only from tracking.
        emojiDisplayGridEntry.trackedGridAnchor.rectTransform.localScale = Vector3.one;
        emojiDisplayGridEntry.rectTransform.localScale = Vector3.one;
    }

    /// <summary>
    /// For example, four entries with a delay of 0.1 and a duration of 0.3 start shrinking at 0,
    /// 0.1, 0.2 and 0.3. The callback is appended after the last shrink ends at 0.6, and it then
    /// destroys everything.
    /// </summary>
    public Sequence GuesserRemoveEmojiAtResult(float shrinkDuration, float delayBetweenEmoji)
    {
        Sequence sequence = DOTween.Sequence();

        // Shrink each emoji one-by-one
        for (int i = 0; i < _emojiDisplayGridEntries.Count; ++i)
        {
            sequence.Insert(i * delayBetweenEmoji, _emojiDisplayGridEntries[i].ShrinkEmoji(shrinkDuration));
        }
        sequence.AppendCallback(AllEmojiFinishedShrinking);

        return sequence;
    }

    public void AllEmojiFinishedShrinking()
    {
        DestroyAllEmoji();
    }

    /// <summary>
    /// Destroys each entry together with its anchor. It then lays the grid out as if it held one
    /// emoji, which returns the row count to one and raises OnSecondRowRemoved if the grid had
    /// grown.
    /// </summary>
    public void DestroyAllEmoji()
    {
        for (int i = 0; i < _emojiDisplayGridEntries.Count; ++i)
        {
            Destroy(_emojiDisplayGridEntries[i].trackedGridAnchor.gameObject);
            Destroy(_emojiDisplayGridEntries[i].gameObject);
        }
        _emojiDisplayGridEntries.Clear();
        _emojiDisplayGrid.RecalculateEmojiGrid(1);

        ReachedZeroEmojis();
    }

    /// <summary>
    /// Hands the entries to the caller. They stop following anchors and their anchors are
    /// destroyed, but the entry objects stay alive and are removed from this container's list.
    /// </summary>
    public List<EmojiDisplayGridEntry> StealAllEmoji()
    {
        // Create a new list with a copy of all grid entries
        List<EmojiDisplayGridEntry> allEmojiDisplayGridEntries = new List<EmojiDisplayGridEntry>();
        for (int i = 0; i < _emojiDisplayGridEntries.Count; ++i)
        {
            allEmojiDisplayGridEntries.Add(_emojiDisplayGridEntries[i]);
            _emojiDisplayGridEntries[i].DisableTracking();                        // Allow the former Emoji Display Grid Entry to become its own elastic entity
            Destroy(_emojiDisplayGridEntries[i].trackedGridAnchor.gameObject);    // Cleanup the grid anchor. It must be destroyed because we don't carry over. We just grab the EmojiDisplayGridEntry instead.
        }

        // Clear the grid
        _emojiDisplayGridEntries.Clear();
        _emojiDisplayGrid.RecalculateEmojiGrid(1);

        ReachedZeroEmojis();

        // Return A copy
        return allEmojiDisplayGridEntries;
    }

    /// <summary>
    /// Removes the first entry whose displayID matches. An unknown ID only logs an error.
    /// </summary>
    public virtual void DestroyEmojiWithID(int displayID, bool typer)
    {
        EmojiDisplayGridEntry emojiToEvict = _emojiDisplayGridEntries.Find((a) => { return a.displayID == displayID; });
        if (emojiToEvict != null)
        {
            _emojiDisplayGridEntries.Remove(emojiToEvict);

            if (typer == false)
            {
                AudioManager.Singleton().gameplay.BackspaceEmoji_GuesserOnly(_displayType);
            }

            // Moving the anchor out of the grid lets the other anchors reflow at once. The leaving
            // entry keeps tracking the now-still anchor during ScaleOut, which destroys both the
            // entry and the anchor when it finishes.
            emojiToEvict.trackedGridAnchor.rectTransform.SetParent(_emojiDisplayGrid.transform.parent);
            emojiToEvict.ScaleOut();

            _emojiDisplayGrid.RecalculateEmojiGrid(_emojiDisplayGridEntries.Count);

            if (_emojiDisplayGridEntries.Count == 0)
            {
                ReachedZeroEmojis();
            }
        }
        else
        {
            Debug.LogError("Cannot Destroy emoji with ID " + displayID + " because it was not found.");
        }
    }

    public int GetEmojiGridEntryCount()
    {
        return _emojiDisplayGridEntries.Count;
    }

    /// <summary>
    /// Returns null when the list is empty.
    /// </summary>
    public EmojiDisplayGridEntry GetLastEmojiGridEntry()
    {
        if (_emojiDisplayGridEntries.Count > 0)
        {
            return _emojiDisplayGridEntries[_emojiDisplayGridEntries.Count - 1];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Does nothing unless transparent intro emojis are enabled. Otherwise it clears the flag so
    /// that later entries start opaque, and fades every current entry to full opacity.
    /// </summary>
    public void SetEmojiOpaque()
    {
        if (_useTransparentEmojisDuringIntro)
        {
            _emojiNotSeenByGuessers = false;

            for (int i = 0; i < _emojiDisplayGridEntries.Count; ++i)
            {
                _emojiDisplayGridEntries[i].SetOpaque(_transparentEmojiAnimateTime);
            }
        }
    }

    public void ReachedZeroEmojis()
    {
        OnReachedZeroEmojis();
    }

    public void ReachedFirstEmoji()
    {
        OnReachedFirstEmoji();
    }

    protected void HandleOnGridSecondRowAdded()
    {
        OnSecondRowAdded();
    }

    protected void HandleOnGridSecondRowRemoved()
    {
        OnSecondRowRemoved();
    }
}
