/*
 * Controller for a build without store purchases: it always reports an active purchase and reports
 * the store as not initialized. It builds one cached active product for the premium item, dated
 * from the first recorded install date. Price, store state, purchase and restore calls, and every
 * store listener callback, throw NotSupportedException. Its events are declared but not raised in
 * this class.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A dumb IAP controller for the "premium" version of the app which has no IAP.
/// </summary>
public class PremiumDownloadIAPController : IIAPController, IStoreListener
{
    private IAPActiveProduct _premiumDownloadActiveProduct;

    private const string INSTALL_DATE_PLAYER_PREFS_KEY = "INSTALL_DATE_KEY";

	public event Action<IAPStoreInitResult> OnStoreInitialized;
	public event Action<PurchaseEventArgs, DateTime?> OnProcessPurchase;
	public event Action<string, IAPPurchaseFailureReason> OnPurchaseFailedEvent;

	public IAPActiveProduct GetLastActiveProduct()
	{
		IAPStoreItem premiumProduct = IAPConfig.Singleton().GetPremiumProduct ();

		// The product is built once and cached, so later calls return the same instance.
		if( _premiumDownloadActiveProduct == null )
        {
            DateTimeOffset dateTimeOffset = InitializeInitialPassPurchaseDate();

            string installId = InstallTracker.Singleton().installId;

            // The DateTime part of the offset becomes the purchase date, and the install id stands
            // in the transaction id position.
            _premiumDownloadActiveProduct = new IAPActiveProduct( premiumProduct, dateTimeOffset.DateTime, premiumProduct.passType, installId);
        }

		return _premiumDownloadActiveProduct;
	}

	public string GetPrice(PassType productType) {
		throw new NotSupportedException ();
	}

	public IAPStoreInitResult GetStoreInitState() {
		throw new NotSupportedException ();
	}

	public bool HasActivePurchase() {
		return true;
	}

	public bool IsStoreInitialized()
	{
		return false;
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		throw new NotSupportedException ();
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		throw new NotSupportedException ();
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p) {
		throw new NotSupportedException ();
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
		throw new NotSupportedException ();
	}

	public void Purchase(PassType productType, Action<IAPResult> result) {
		throw new NotSupportedException ();
	}

	public void Restore(Action<IAPResult> result) {
		throw new NotSupportedException ();
	}

    /// <summary>
    /// Go back and get an install date. If not, it will be today's date.
    /// </summary>
    private DateTimeOffset InitializeInitialPassPurchaseDate()
    {
        string day1String;

        // The first call stores the current UTC time in round-trip "o" format under the install
        // key, so later runs reuse that date; parsing with RoundtripKind keeps the stored offset.
        if (PlayerPrefs.HasKey(INSTALL_DATE_PLAYER_PREFS_KEY) == true)
        {
            day1String = PlayerPrefs.GetString(INSTALL_DATE_PLAYER_PREFS_KEY);
        }
        else
        {
            day1String = DateTimeOffset.UtcNow.ToString("o");

            PlayerPrefs.SetString(INSTALL_DATE_PLAYER_PREFS_KEY, day1String);
        }

		DateTimeOffset offset = DateTimeOffset.Parse( day1String, null, DateTimeStyles.RoundtripKind );
		return offset;
    }
}
