/*
 * Holds the UnityEvents that the states raise and the UI handles. One static instance is kept.
 * Initialize sets it, and Deinitialize clears it only if it is still this instance, so a newer
 * instance stays in place. Singleton() returns null until Initialize runs, and the states invoke
 * these events without checking for null.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PackSelectSyncEvents
{
    protected static PackSelectSyncEvents _singleton;
	public PackSelectSyncEvent_SetScrollValue OnScrollValueSet = new PackSelectSyncEvent_SetScrollValue();
	public PackSelectSyncEvent_SetScrollMovementType OnScrollMovementTypeSet = new PackSelectSyncEvent_SetScrollMovementType();
	public PackSelectSyncEvent_OpenPack OnPackOpened = new PackSelectSyncEvent_OpenPack();
	public PackSelectSyncEvent_Default OnPackClosed = new PackSelectSyncEvent_Default();
	/// <summary>
	/// The syncing manager raises this with the partner's pack ID when a remote PackOpened arrives,
	/// for any device role.
	/// </summary>
	public PackSelectSyncEvent_OpenPack OnShowPackNotification = new PackSelectSyncEvent_OpenPack();
	public PackSelectSyncEvent_Default OnHidePackNotification = new PackSelectSyncEvent_Default();
	public PackSelectSyncEvent_Default OnDeselectPackInfoPopupButton = new PackSelectSyncEvent_Default();

    #region Initialization

    public void Initialize()
    {
        _singleton = this;
    }

    public void Deinitialize()
    {
        // Only clears the instance if it is still this one.
        if(_singleton == this)
        {
            _singleton = null;
        }
    }

    #endregion

	#region Accessor Methods

    public static PackSelectSyncEvents Singleton()
    {
        return _singleton;
    }

	#endregion

	public class PackSelectSyncEvent_SetScrollValue : UnityEvent<float> { }
	public class PackSelectSyncEvent_SetScrollMovementType : UnityEvent<ScrollRect.MovementType> { }
	public class PackSelectSyncEvent_OpenPack : UnityEvent<int> { }
	public class PackSelectSyncEvent_Default : UnityEvent { }
}
