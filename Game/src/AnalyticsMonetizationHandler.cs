using UnityEngine.Purchasing;
using System;

/// <summary>
/// Turns purchase successes and failures raised by the IAP proxy into receipt-validation analytics
/// events and AppsFlyer purchase events.
/// </summary>
public class AnalyticsMonetizationHandler
{
    private const string UNKNOWN_PASS_TYPE_STRING = "Unknown";
    #region CLASS_VARIABLES
    protected AnalyticsManager _analyticsManager;
    protected IAPProxy _iapProxy;
    #endregion CLASS_VARIABLES

    #region CONSTRUCTOR_SETUP
    public AnalyticsMonetizationHandler() { }

    public void Setup(AnalyticsManager analyticsManager, IAPProxy iapProxy)
    {
        _analyticsManager = analyticsManager;
        _iapProxy = iapProxy;

        // Subscribes without unsubscribing, so calling Setup twice sends every purchase twice.
        _iapProxy.OnProcessPurchase += HandleProcessPurchase;
        _iapProxy.OnPurchaseFailedEvent += HandlePurchaseFailedEvent;
    }
    #endregion CONSTRUCTOR_SETUP

    #region HANDLERS
    protected void HandleProcessPurchase(PurchaseEventArgs args, DateTime? purchaseDate)
    {
        Product product = args.purchasedProduct;
        if(product == null)
        {
            UnityEngine.Debug.LogError("Purchased Product was null!");
            // A null product is still reported, with an empty product ID and the failure reason
            // None.
            _analyticsManager.ReceiptValidated(string.Empty, false, IAPPurchaseFailureReason.None.ToString(), null, null, null, null);
        }
        else
        {
            // Extract values from product
            string productId = null;
            bool hasReceipt = product.hasReceipt;
            string signedData = null;
            string transactionId = product.transactionID;
            DateTime? expirationDate = null;
            string purchaseToken = null;

            string passType = UNKNOWN_PASS_TYPE_STRING;

            // Set product ID to proper reference
            if (product.definition != null) { productId = product.definition.storeSpecificId; }

            // If the pass is not found, no expiration date is set
            IAPStoreItem passStoreItem = null;
            // The config lookup is keyed by the store-specific ID, so a product with no definition
            // never finds its pass and keeps the Unknown pass type.
            if(productId != null)
            {
                passStoreItem = IAPConfig.Singleton().GetProductById(productId);
            }

            // Set expirationDate using the duration of the pass in days added on to the purchase date
            if (purchaseDate != null)
            {
                // Transform DateTime? into actual DateTime
                DateTime receiveDate = (DateTime)purchaseDate;

                // Check if the pass store item was found
                if (passStoreItem != null)
                {
                    // Expiry is purchase date plus pass length in days; a 7-day pass bought on the
                    // 1st expires on the 8th. It stays null if either the date or the pass is
                    // missing.
                    expirationDate = receiveDate.AddDays(passStoreItem.passDuration);
                }
            }

            // Set pass type using the pass in the config
            if (passStoreItem != null)
            {
                passType = passStoreItem.passType.ToString();
            }

            // Send Appsflyer the purchase
            AppsFlyerEventHelper.CompletedPurchaseEvents(passType, productId);

            _analyticsManager.ReceiptValidated(productId, hasReceipt, signedData, transactionId, purchaseDate, expirationDate, purchaseToken);
        }
    }

    protected void HandlePurchaseFailedEvent(string productId, IAPPurchaseFailureReason failureReason)
    {
        // Reuses the receipt event for failures, with hasReceipt false and the failure reason
        // passed in the slot a successful purchase uses for signed data.
        _analyticsManager.ReceiptValidated(productId, false, failureReason.ToString(), null, null, null, null);
    }
    #endregion HANDLERS
}
