/*
 * A debug menu for locally saved pass receipts. It shows one widget per saved receipt and can fake
 * a purchase of each pass length, delete all receipts, or lock the unlockable packs. Matchmaking
 * stops on entry. Any change marks the menu dirty and refreshes the widgets and the free and VIP
 * packs. On exit, a dirty menu moves the screen flow to a connection state and, if a local pass
 * exists, flags a pass check. A clean menu restarts matchmaking instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIIAPDebugMenuPopup : UIPopup
{
	#region Serialized Variables

	[Header("References")]
	[SerializeField] protected Button _deleteAllButton = null;
	[SerializeField] protected Button _oneDayPassPurchaseButton = null;
	[SerializeField] protected Button _threeDayPassPurchaseButton = null;
	[SerializeField] protected Button _thirtyDayPassPurchaseButton = null;
	[SerializeField] protected Button _lifetimePassPurchaseButton = null;
	[SerializeField] protected Button _lockUnlockablePacksButton = null;
	[SerializeField] protected RectTransform _passReceiptContainer = null;
	[SerializeField] protected DebugFakeLastVerifiedTimeWidget _fakeLastVerifiedTimeWidget = null;
	[SerializeField] protected DebugPassSaveDataWidget _passSaveDataWidgetTemplate = null;

	#endregion

	/// <summary>
	/// Cleared at the end of EnterScreen, set by SetDirty, and read by ExitScreen to choose between
	/// reconnecting and restarting matchmaking.
	/// </summary>
	protected bool _dirty = false;
	protected List<DebugPassSaveDataWidget> _passSaveDataWidgets = new List<DebugPassSaveDataWidget>();

	#region ScreenFlowState methods and Loading/Unloading

	public override void EnterScreen(ScreenFlowState screenFlowState)
	{
		SOLBEZO.StopMatchmaking();
		base.EnterScreen(screenFlowState);
		// The template stays hidden. Each clone is activated on its own in
		// InstantiatePassSaveDataWidget.
		_passSaveDataWidgetTemplate.gameObject.SetActive(false);
		_fakeLastVerifiedTimeWidget.OnSetDirty += HandleFakeLastVerifiedTimeWidgetSetDirty;
		_fakeLastVerifiedTimeWidget.Init();
		_deleteAllButton.onClick.AddListener(HandleDeleteAllButtonPressed);
		_oneDayPassPurchaseButton.onClick.AddListener(HandleOneDayPassPurchaseButtonPressed);
		_threeDayPassPurchaseButton.onClick.AddListener(HandleThreeDayPassPurchaseButtonPressed);
		_thirtyDayPassPurchaseButton.onClick.AddListener(HandleThirtyDayPassPurchaseButtonPressed);
		_lifetimePassPurchaseButton.onClick.AddListener(HandleLifetimePassPurchaseButtonPressed);
		_lockUnlockablePacksButton.onClick.AddListener(HandleLockUnlockablePacksButtonPressed);
		InstantiateAllPassSaveDataWidgets();
		// Cleared last, so any dirty signal raised while the widgets initialise does not count as
		// a change.
		_dirty = false;
	}

	public override void ExitScreen()
	{
		_fakeLastVerifiedTimeWidget.OnSetDirty -= HandleFakeLastVerifiedTimeWidgetSetDirty;
		// RemoveAllListeners drops every listener on these buttons, not only the handlers added in
		// EnterScreen.
		_deleteAllButton.onClick.RemoveAllListeners();
		_oneDayPassPurchaseButton.onClick.RemoveAllListeners();
		_threeDayPassPurchaseButton.onClick.RemoveAllListeners();
		_thirtyDayPassPurchaseButton.onClick.RemoveAllListeners();
		_lifetimePassPurchaseButton.onClick.RemoveAllListeners();
		_lockUnlockablePacksButton.onClick.RemoveAllListeners();
		DestroyAllPassSaveDataWidgets();
		base.ExitScreen();

		if (_dirty)
		{
			// Moves to the connection state instead of restarting matchmaking, since the pass data
			// changed.
			ScreenFlowStateMachine.Doubleton(_displayType).SetState(new ScreenFlowStateConnection());

			if (PassManager.Singleton().HasLocalPass())
			{
				//If the player owns a pass, we should check their pass status to be safe.
				MainController.Singleton().passConfig.prevHasLocalPassCheckPref.SetValue(true);
			}
		}
		else
		{
			SOLBEZO.StartMatchmaking();
		}
	}

	#endregion

	#region Pass Save Data Widgets

	protected void InstantiatePassSaveDataWidget(PassType passType, CustomReceipt customReceipt)
	{
		DebugPassSaveDataWidget newWidget = UnityEngine.Object.Instantiate<DebugPassSaveDataWidget>(_passSaveDataWidgetTemplate, _passReceiptContainer);
		newWidget.gameObject.SetActive(true);
		newWidget.Init(passType, customReceipt);
		newWidget.OnDeleted += HandlePassDeleted;
		newWidget.OnSetDirty += HandlePassSaveDataWidgetSetDirty;
		_passSaveDataWidgets.Add(newWidget);
	}

	protected void InstantiateAllPassSaveDataWidgets()
	{
		// The list is rebuilt from saved receipts each time, so old widgets are destroyed first to
		// avoid duplicates.
		DestroyAllPassSaveDataWidgets();
		List<PassType> passTypes = EnumHelper.GetEnumAsList<PassType>();
		// None is dropped, so no receipt lookup happens for it.
		passTypes.Remove(PassType.None);

		for (int i = 0; i < passTypes.Count; i++)
		{
			CustomReceipt customReceipt = ReceiptSaver.LoadReceipt(passTypes[i]);

			if (customReceipt != null)
			{
				IAPStoreItem iapStoreItem = IAPConfig.Singleton().GetProductById(customReceipt.productID);
				// The widget's pass type comes from the store item matching the receipt's product
				// ID, not from the loop's pass type.
				InstantiatePassSaveDataWidget(iapStoreItem.passType, customReceipt);
			}
		}
	}

	protected void HandlePassDeleted(DebugPassSaveDataWidget saveDataWidget)
	{
		DestroyPassSaveDataWidget(saveDataWidget);
		SetDirty();
	}

	protected void DestroyPassSaveDataWidget(DebugPassSaveDataWidget saveDataWidget)
	{
		_passSaveDataWidgets.Remove(saveDataWidget);
		saveDataWidget.OnDeleted -= HandlePassDeleted;
		saveDataWidget.OnSetDirty -= HandlePassSaveDataWidgetSetDirty;
		UnityEngine.Object.Destroy(saveDataWidget.gameObject);
	}

	protected void DestroyAllPassSaveDataWidgets()
	{
		// Walks backward because DestroyPassSaveDataWidget removes each widget from this list.
		for (int i = _passSaveDataWidgets.Count - 1; i >= 0; i--)
		{
			DestroyPassSaveDataWidget(_passSaveDataWidgets[i]);
		}
	}
	
	protected void HandlePassSaveDataWidgetSetDirty()
	{
		SetDirty();
	}

	#endregion

	protected void HandleFakeLastVerifiedTimeWidgetSetDirty()
	{
		SetDirty();
	}

	protected void SetDirty()
	{
		_dirty = true;
		RefreshPassSaveDataInfo();
		RefreshFreeAndVIPTriviaPacks();
	}

	protected void RefreshPassSaveDataInfo()
	{
		for (int i = 0; i < _passSaveDataWidgets.Count; i++)
		{
			_passSaveDataWidgets[i].RefreshVisuals();
		}
	}

	protected void RefreshFreeAndVIPTriviaPacks()
	{
		PackAvailabilityManager.Singleton().RefreshFreeAndVIPPacks();
	}

	#region Debug Button Pressed

	protected void HandleDeleteAllButtonPressed()
	{
		ReceiptSaver.ClearAll();

		// Walks backward, so the loop stays valid if a deletion removes its widget from the list
		// through OnDeleted.
		for (int i = _passSaveDataWidgets.Count - 1; i >= 0; i--)
		{
			_passSaveDataWidgets[i].DeletePassFromDevice();
		}

		SetDirty();
	}

	protected void HandleOneDayPassPurchaseButtonPressed()
	{
		// Saves a fake receipt dated now with a random GUID, then rebuilds the widgets so the new
		// receipt appears. The other purchase buttons do the same for their pass types.
		ReceiptSaver.Save(PassType.OneDay, DateTime.UtcNow, System.Guid.NewGuid().ToString());
		InstantiateAllPassSaveDataWidgets();
		SetDirty();
	}

	protected void HandleThreeDayPassPurchaseButtonPressed()
	{
		ReceiptSaver.Save(PassType.ThreeDay, DateTime.UtcNow, System.Guid.NewGuid().ToString());
		InstantiateAllPassSaveDataWidgets();
		SetDirty();
	}

	protected void HandleThirtyDayPassPurchaseButtonPressed()
	{
		ReceiptSaver.Save(PassType.ThirtyDay, DateTime.UtcNow, System.Guid.NewGuid().ToString());
		InstantiateAllPassSaveDataWidgets();
		SetDirty();
	}

	protected void HandleLifetimePassPurchaseButtonPressed()
	{
		ReceiptSaver.Save(PassType.Lifetime, DateTime.UtcNow, System.Guid.NewGuid().ToString());
		InstantiateAllPassSaveDataWidgets();
		SetDirty();
	}

	protected void HandleLockUnlockablePacksButtonPressed()
	{
		PackAvailabilityManager.Singleton().Debug_LockAllUnlockablePacks();
		SetDirty();
	}

	#endregion
}
