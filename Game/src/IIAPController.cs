/*
 * In-app purchase controller contract. It reports store state, gives prices per PassType, and runs
 * Purchase and Restore, which answer through IAPResult callbacks. Events announce store
 * initialization, processed purchases with an optional DateTime, and failures with a string and a
 * reason.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public interface IIAPController
{
	event Action<IAPStoreInitResult> OnStoreInitialized;

	event Action<PurchaseEventArgs, DateTime?> OnProcessPurchase;

	event Action<string, IAPPurchaseFailureReason> OnPurchaseFailedEvent;

	string GetPrice(PassType productType);

	bool HasActivePurchase();

	IAPActiveProduct GetLastActiveProduct();

	void Purchase(PassType productType, Action<IAPResult> result);

	void Restore(Action<IAPResult> result);

	bool IsStoreInitialized();

	IAPStoreInitResult GetStoreInitState();
}
