/*
 * Runs the three pass purchase buttons for the three-day, thirty-day and lifetime passes. On the
 * device whose role is Input, Init binds each button to its pass type and wires click handlers
 * when the store is available. It shows prices once the in-app purchase store is initialized,
 * either right away or through the OnStoreInitialized event. Price text that is shown or hidden on
 * the Input device is also forwarded through the network layer. A click records the chosen pass
 * type with NetworkedConflictHelper, then asks for the PurchasePass action on this display.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PassPurchaseButtons : RectTransformBehaviour {

	#region Members

	#region Serialized

	[Header("References")]
	[SerializeField]
	protected PurchaseButton _3dayPassButton = default;
	[SerializeField]
	protected PurchaseButton _30dayPassButton = default;
	[SerializeField]
	protected PurchaseButton _lifetimePassButton = default;
	[SerializeField]
	protected List<TapBounce> _buttonTapBounces = default;

	#endregion

	#endregion

	#region Public Methods
	/// <summary>
	/// Devices with any other role only store the display type; their buttons get no pass type,
	/// listeners or price text here.
	/// </summary>
	public void Init(SOLBEZODisplayType displayType, bool storeAvailable) {
		_displayType = displayType;

		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input) {

            _3dayPassButton.InitPurchaseButton(PassType.ThreeDay);
            _30dayPassButton.InitPurchaseButton(PassType.ThirtyDay);
            _lifetimePassButton.InitPurchaseButton(PassType.Lifetime);

            // When the store is unavailable, the buttons' runtime click listeners are removed, so
            // taps do nothing.
            if (storeAvailable) {
				_3dayPassButton.onClick.AddListener(Handle3DayPassButtonPressed);
                _30dayPassButton.onClick.AddListener(Handle30DayPassButtonPressed);
                _lifetimePassButton.onClick.AddListener(HandleLifetimePassButtonPressed);
            }
            else {
				_3dayPassButton.onClick.RemoveAllListeners();
                _30dayPassButton.onClick.RemoveAllListeners();
				_lifetimePassButton.onClick.RemoveAllListeners();
            }

			if (IAPProxy.Singleton().IsStoreInitialized()) {
				ShowButtonsPriceText();
			}
			else {
				HidePassPurchaseButtonsText();
            }
            // Subscribed even when the store is already initialized, so a later init result still
            // refreshes the text. OnDestroy removes this subscription.
            IAPProxy.Singleton().OnStoreInitialized += HandleStoreInitialized;
        }
	}

	#endregion

	#region Protected Methods

	#region Input Events
	protected void Handle3DayPassButtonPressed() {
		ChoosePassType(PassType.ThreeDay);
	}

	protected void Handle30DayPassButtonPressed() {
		ChoosePassType(PassType.ThirtyDay);
	}

	protected void HandleLifetimePassButtonPressed() {
		ChoosePassType(PassType.Lifetime);
	}

	#endregion



	/// <summary>
	/// The pass type is stored first so it is in place when the PurchasePass action is attempted
	/// for this display.
	/// </summary>
	protected void ChoosePassType(PassType passType) {
		NetworkedConflictHelper.SetPurchasePassType(passType);
        NetworkedConflictHelper.TryAction(_displayType, NetworkedAction.PurchasePass);
	}

	/// <summary>
	/// Plays the bounce on every TapBounce in the list; an empty list does nothing.
	/// </summary>
	public void BouncePassPurchaseButtons() {
		for (int i = 0; i < _buttonTapBounces.Count; i++) {
			TapBounce tapBounce = _buttonTapBounces[i];
			tapBounce.DoBounce();
        }
	}

	/// <summary>
	/// A successful store init shows the prices, and a failed one hides the price labels.
	/// </summary>
	protected void HandleStoreInitialized(IAPStoreInitResult storeInitResult) {
		Debug.Log("Store Initialized = " + storeInitResult.isSuccess);
		if (storeInitResult.isSuccess) {
			ShowButtonsPriceText();
		}
		else {
			HidePassPurchaseButtonsText();
        }
	}

	/// <summary>
	/// Prices come from IAPProxy for each button's pass type, so Init must have set those types
	/// first.
	/// </summary>
	protected void ShowButtonsPriceText() {
		string localizedThreeDayPriceText = _3dayPassButton.GetButtonPriceString();
		string localizedThirtyDayPriceText = _30dayPassButton.GetButtonPriceString();
		string localizedLifetimePriceText = _lifetimePassButton.GetButtonPriceString();

		SetPassPurchaseButtonsText(localizedThreeDayPriceText, localizedThirtyDayPriceText, localizedLifetimePriceText);

        // Only the Input device forwards the prices. If no network layer exists for this display,
        // the prices are shown locally only.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input) {
			if (SOLBEZONetworkLayer.Doubleton(_displayType) != null) {
				SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetPassPurchaseButtonsText(localizedThreeDayPriceText, localizedThirtyDayPriceText, localizedLifetimePriceText);
			}
        }
	}

	/// <summary>
	/// Hides all three price labels locally. On the Input device, it also tells the network layer
	/// to hide them.
	/// </summary>
	public void HidePassPurchaseButtonsText() {
		_3dayPassButton.HideButtonPriceText();
		_30dayPassButton.HideButtonPriceText();
		_lifetimePassButton.HideButtonPriceText();

		if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input) {
			SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallHidePassPurchaseButtonsText();
        }
	}

	/// <summary>
	/// Setting the text also reactivates each label, which undoes HidePassPurchaseButtonsText. No
	/// store query is made here.
	/// </summary>
	public void SetPassPurchaseButtonsText(string threeDayText, string thirtyDayText, string lifetimeText) {
		_3dayPassButton.SetButtonText(threeDayText);
		_30dayPassButton.SetButtonText(thirtyDayText);
		_lifetimePassButton.SetButtonText(lifetimeText);
	}

	#endregion

	/// <summary>
	/// The null check keeps teardown from touching a missing IAPProxy singleton.
	/// </summary>
	void OnDestroy() {
		if (IAPProxy.Singleton() != null) {
            IAPProxy.Singleton().OnStoreInitialized -= HandleStoreInitialized;
        }
	}

}
