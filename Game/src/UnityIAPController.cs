/*
 * Drives Unity IAP: the constructor registers every configured product and starts store
 * initialization, whose callbacks record the store state and raise OnStoreInitialized. A purchase
 * goes through BuyProduct to the store, which answers with ProcessPurchase or OnPurchaseFailed;
 * both end in CreateResponse, which raises OnProcessPurchase or OnPurchaseFailedEvent and then
 * calls the stored purchase callback. ProcessPurchase validates the receipt, saves a CustomReceipt
 * per pass type through ReceiptSaver and records the purchase time with the anti-cheat timer.
 * Active passes are worked out later from those saved receipts against the verified time, not from
 * the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// IAP controller for Unity IAP.
/// </summary>
public class UnityIAPController : IIAPController, IStoreListener
{
    private readonly IAPConfig _iapConfig;
    private IStoreController _storeController;
    private IExtensionProvider _extensionProvider;
    private ConfigurationBuilder _builder;
    private IAPStoreInitResult _storeInitState;
    /// <summary>
    /// Only the latest Purchase callback is kept; a second Purchase before the first finishes
    /// replaces it, and restored purchases passing through ProcessPurchase also report to it.
    /// </summary>
    private Action<IAPResult> _purchaseCallback;
    /// <summary>
    /// Filled by InitPurchasing from the config; GetLastActiveProduct scans only these items.
    /// </summary>
    private List<IAPStoreItem> _productList = new List<IAPStoreItem>();

    public event Action<IAPStoreInitResult> OnStoreInitialized;
	public event Action<PurchaseEventArgs, DateTime?> OnProcessPurchase;
	public event Action<string, IAPPurchaseFailureReason> OnPurchaseFailedEvent;

    public UnityIAPController(IAPConfig iapConfig)
	{
        _iapConfig = iapConfig;
		// Starts as a failure with an unknown reason until the store answers, so GetStoreInitError
		// reports StoreNotInitialized_Unknown for calls made before initialization finishes.
		_storeInitState = new IAPStoreInitResult(false, true);
        InitPurchasing();
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) 
	{
        // IsStoreInitialized depends on both of these being set here.
        _storeController = controller;
        _extensionProvider = extensions;
		_storeInitState = new IAPStoreInitResult(true);
        OnStoreInitialized.SafeInvoke( _storeInitState );
    }

    public void OnInitializeFailed(InitializationFailureReason error) 
	{
		_storeInitState = new IAPStoreInitResult(false, error);
        OnStoreInitialized.SafeInvoke( _storeInitState );

		CrashlyticsManager.LogException( "Unity IAP Store Initialization Failed", "Initialization Failed with reason: " + error.ToString(), null );
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
		// A missing or unmatched receipt gives a null purchase date, but the purchase is still
		// reported as a success and completed.
		IPurchaseReceipt receipt = SaveReceipt(args.purchasedProduct);

		DateTime? purchaseDate = null;
		if (receipt != null)
		{
			purchaseDate = receipt.purchaseDate;
		}

        CreateResponse(args.purchasedProduct.definition.id, true, args, purchaseDate);

        // Complete tells Unity IAP the transaction is finished; Pending would make it hold the
        // purchase for a later confirmation.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
		IAPPurchaseFailureReason iapPurchaseFailureReason = EnumExtentions.ConvertTo<IAPPurchaseFailureReason>( failureReason );

		// No purchase args are passed, so CreateResponse raises OnPurchaseFailedEvent rather than
		// OnProcessPurchase.
		CreateResponse(product.definition.id, false, null, null, iapPurchaseFailureReason );
    }

    public string GetPrice( PassType productType )
    {
        IAPStoreItem product = _iapConfig.GetProduct( productType );
        // Before the store is ready, a placeholder price string is returned instead of a store
        // price.
        if ( IsStoreInitialized() )
            return _storeController.products.WithID( product.GetId() ).metadata.localizedPriceString;
        else
            return "~999.99";
    }

	/// <summary>
	/// Returns True if there are any active purchases.
	/// </summary>
	/// <returns>If there are any active purchases</returns>
	public bool HasActivePurchase()
	{
		// This rebuilds the active list from the keychain on every call.
		return GetLastActiveProduct() != null;
	}

	/// <summary>
	/// Gets the last active product by finding the most recently purchased product with an active Purchase Date.
	/// Returns null if there are no active purchases.
	/// </summary>
	public IAPActiveProduct GetLastActiveProduct()
	{
        if( DebugConfig.Singleton().GetLogMonetizationSystems() )
        {
            Debug.Log( "Getting last active product." );
        }

		List<IAPActiveProduct> purchasedProducts = new List<IAPActiveProduct>();

		// Each configured product is checked through its saved keychain receipt; a pass type with
		// no receipt is skipped.
		for ( int i = 0; i < _productList.Count; i++ )
		{
            PassType passType = _productList[i].passType;
            CustomReceipt receipt = ReceiptSaver.LoadReceipt(passType);

            if ( DebugConfig.Singleton().GetLogDeepMonetizationSystems() )
            {
                Debug.Log( "Looping through product list: " + passType + ", Receipt = " + ( receipt != null ) );
            }

            if ( receipt != null )
			{
				if ( DebugConfig.Singleton().GetLogDeepMonetizationSystems() )
                {
                    Debug.Log( "Loaded Receipt for: " + receipt.productID + ", " + receipt.purchaseDate );
                }

                // Parses the stored text with DateTime.Parse, matching the ToString used when the
                // receipt was built.
                DateTime purchaseDate = receipt.GetPurchaseDate();

				// Lifetime passes count as active whatever their duration; others must fall inside
				// the time window checked by IsProductActive.
				if ( IsProductActive( _productList[i].GetId(), purchaseDate ) || passType == PassType.Lifetime )
				{
                    if ( DebugConfig.Singleton().GetLogDeepMonetizationSystems() )
                    {
                        Debug.Log( "Product is Active: " + receipt.productID );
                    }

					var product = new IAPActiveProduct(_productList[i], purchaseDate, passType, receipt.transactionID );
					purchasedProducts.Add( product );
				}
			}
		}

        // With two or more active products GetMaxActiveProduct picks one; with none the result is
        // null, which HasActivePurchase reads as no purchase.
        return purchasedProducts.Count > 0 ? GetMaxActiveProduct( purchasedProducts ) : null;
	}

	public void Purchase(PassType passType, Action<IAPResult> result)
    {
        try
        {
            // The callback is stored first so CreateResponse can answer it; if the lookup or
            // BuyProduct throws ArgumentException, the failure goes straight to the given callback
            // instead.
            _purchaseCallback = result;
            string productId = _iapConfig.GetProduct( passType ).GetId();

            BuyProduct( productId );
        }
        catch ( ArgumentException )
        {
			var failureResult = new IAPResult { isSuccess = false, failureReason = IAPPurchaseFailureReason.ProductNotSupported };
			result.SafeInvoke(failureResult);
        }
    }

    /// <summary>
    /// Reports the not-initialized failure at once; a ready store restores through Apple's
    /// extension, whose restored purchases go through ProcessPurchase before the callback.
    /// </summary>
    public void Restore(Action<IAPResult> result)
    {
        IAPResult restoreResult = new IAPResult();
		bool isStoreInitialized = IsStoreInitialized();

		if( isStoreInitialized == false )
		{
			restoreResult.isSuccess = false;
			// Converts the recorded init state, so a call before the store has answered yields
			// StoreNotInitialized_Unknown.
			restoreResult.failureReason = GetStoreInitError( _storeInitState );
			result.SafeInvoke( restoreResult );
		}
		else
		{
			// The restore callback gives only a success flag, so a failure is reported as Unknown
			// and passType keeps its default.
			_extensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions( success =>
			{
				restoreResult.isSuccess = success;
				restoreResult.failureReason = success ? IAPPurchaseFailureReason.None : IAPPurchaseFailureReason.Unknown;
				result.SafeInvoke( restoreResult );
			} );
		}
    }

	public bool IsStoreInitialized()
	{
		// Both references are set only in OnInitialized, so a failed or still-pending
		// initialization reads as not ready.
		return _storeController != null && _extensionProvider != null;
	}

	public IAPStoreInitResult GetStoreInitState()
	{
		return _storeInitState;
	}

    public IAPPurchaseFailureReason GetStoreInitError(IAPStoreInitResult iapStoreInitResult)
    {
		// Checked in order: success, unknown reason, then the two named reasons, with every other
		// reason mapped to PurchasingUnavailable.
		if ( iapStoreInitResult.isSuccess == true )
		{
			return IAPPurchaseFailureReason.None;
		}

		if ( iapStoreInitResult.failureReasonUnknown == true )
		{
			return IAPPurchaseFailureReason.StoreNotInitialized_Unknown;
		}

        if ( iapStoreInitResult.failureReason == InitializationFailureReason.AppNotKnown )
        {
            return IAPPurchaseFailureReason.StoreNotInitialized_AppNotKnown;
        }
        else if ( iapStoreInitResult.failureReason == InitializationFailureReason.NoProductsAvailable )
        {
            return IAPPurchaseFailureReason.StoreNotInitialized_NoProductsAvailable;
        }
        else
        {
            return IAPPurchaseFailureReason.StoreNotInitialized_PurchasingUnavailable;
        }
    }

	public string GetPrice( PassType productType, bool isToggleOn )
	{
		IAPStoreItem product = _iapConfig.GetProduct( productType );

		// When isToggleOn is true, the placeholder is returned even if the store is ready.
		if ( isToggleOn || IsStoreInitialized() == false )
			return "~999.99";
		else
			return _storeController.products.WithID(product.GetId()).metadata.localizedPriceString;
	}

    /// <summary>
    /// Validates the product receipt, caches its purchase time as the last verified time and saves the matching receipt.
    /// </summary>
    /// <param name="product"></param>
    /// <returns></returns>
    private IPurchaseReceipt SaveReceipt( Product product )
    {
        IPurchaseReceipt matchingReceipt = null;

        // Products without a receipt are neither validated nor saved, and the method returns null.
        if( product.hasReceipt )
        {
            if( DebugConfig.Singleton().GetLogMonetizationSystems() )
            {
                Debug.Log( "Saving receipt for " + product.receipt );
                Debug.Log( "Product.definition.id: " + product.definition.id );
                Debug.Log( "Product.definition.storeSpecificId: " + product.definition.storeSpecificId );
                Debug.Log( "Proudct.definition.type: " + product.definition.type.ToString() );
            }

			// Validate returns every purchase in the receipt, so the loop below must pick out the
			// one for this product.
			var validator = new CrossPlatformValidator( GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier );

            string logMessage = string.Format( "\n\nReceipt is valid. Contents: (Searching for match with {0})\n\n", product.transactionID );

			foreach ( IPurchaseReceipt productReceipt in validator.Validate( product.receipt ) )
			{
                // Non-consumable items are matched by product id, everything else by transaction id.
                if ( product.definition.type == ProductType.NonConsumable )
                {
                    // When several receipt entries match, the last one in the loop is kept.
                    if ( productReceipt.productID == product.definition.storeSpecificId )
                    {
                        logMessage += string.Format( "Found a PRODUCT ID match (because purchase type: {4})!\noriginal transaction id: {0} // this transcation id: {1}\noriginal product id: {2} // this product id: {3}\nvvvvvvvvvvvvvvvvv\n", product.transactionID, productReceipt.transactionID, product.definition.storeSpecificId, productReceipt.productID, product.definition.type );
                        matchingReceipt = productReceipt;
                    }
                }
                else
                {
                    GooglePlayReceipt googlePlayReceipt = productReceipt as GooglePlayReceipt;

                    if ( productReceipt.transactionID == product.transactionID
                        || ( googlePlayReceipt != null && googlePlayReceipt.purchaseToken == product.transactionID ) )
                    {
                        logMessage += string.Format( "found a TRANSACTION ID match (because purchase type: {4})!\noriginal transaction id: {0} // this transcation id: {1}\noriginal product id: {2} // this product id: {3}\nvvvvvvvvvvvvvvvvv\n", product.transactionID, productReceipt.transactionID, product.definition.storeSpecificId, productReceipt.productID, product.definition.type );
                        matchingReceipt = productReceipt;
                    }
                }

                if ( DebugConfig.Singleton().GetLogMonetizationSystems() )
                {
                    logMessage += string.Format( "id: {0}\n", productReceipt.productID );
				    logMessage += string.Format( "date: {0}\n", productReceipt.purchaseDate );
				    logMessage += string.Format( "transaction id: {0}\n", productReceipt.transactionID );
				    logMessage += "\n";
                }
			}

            // Without a match, nothing is saved and the verified time is left unchanged.
            if ( matchingReceipt == null )
            {
                Debug.LogError( "No match found! Validated receipt is null!" );
                return null;
            }

            // ToUniversalTime treats an Unspecified date as local time and leaves a Utc one as it
            // is.
            DateTime unconvertedConvertedDate = matchingReceipt.purchaseDate.ToUniversalTime();

			if ( DebugConfig.Singleton().GetLogMonetizationSystems() )
			{
				Debug.Log( logMessage );

				Debug.LogFormat(
					"Just cached receipt timestamp." +
					"\nReceipt date time is of type: {0}" +
					"\nPrevious cached time is (date time): {1}" +
					"\nUnconverted receipt time is: {2}" +
					"\nConverted receipt time is (date time): {3}" +
					"\nConverted receipt time is (timestamp string): {4}\n",
					matchingReceipt.purchaseDate.Kind,
					Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC(),
					matchingReceipt.purchaseDate,
					unconvertedConvertedDate,
					unconvertedConvertedDate.GetTimestamp() );
			}

			Cheating.DateAntiCheatTimer.SaveLastVerifiedDateTime( unconvertedConvertedDate.GetTimestamp() );

            // The receipt is filed under the pass type of the configured product id, which is the
            // key GetLastActiveProduct later loads by.
            PassType passType = _iapConfig.GetProductPassType( product.definition.id );

            CustomReceipt receipt = new CustomReceipt( matchingReceipt );
            ReceiptSaver.Save( passType, receipt );
        }

        return matchingReceipt;
    }

	private bool IsProductActive( string productId, DateTime purchasedDate )
	{
		try
		{
            // Active means purchase minus five minutes is at or before the verified time, and the
            // verified time is before the expiration. For example, a 3-day pass bought on day 1 at
            // 10:00 expires on day 4 at 10:00 and is active from day 1 at 09:55 until just before
            // then. A zero duration is never active, and an ArgumentException from the lookup or
            // AddDays yields false.
            int productDayAmount = _iapConfig.GetProductById( productId ).passDuration;
			DateTime expiration = purchasedDate.AddDays( productDayAmount );

			DateTime currentDeviceTime = Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC();

            if ( DebugConfig.Singleton().GetLogDeepMonetizationSystems() )
            {
                Debug.Log( "Product Day Amount (" + productId + "): " + productDayAmount );
                Debug.Log( "Product Expiration Date (" + productId + "): " + expiration );
                Debug.Log( "DateAntiCheatTimer.currentDeviceTime: " + Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC() );
            }

			bool isDateInFuture = expiration > currentDeviceTime;
			// The five-minute allowance accepts a verified time slightly earlier than the
			// purchase; anything further back counts as inactive.
			bool isExpired = purchasedDate.AddMinutes( -5 ) <= currentDeviceTime; // lock into now, dont allow for clock changes to erase the purchase

			bool result = isDateInFuture && isExpired;

			return result;
		}
		catch( ArgumentException )
		{
			return false;
		}
	}

    private void BuyProduct(string productId)
    {
        // Not-ready failures go through CreateResponse, so the events and the stored callback fire
        // just as they do for a store failure.
        if (!IsStoreInitialized())
        {
            CreateResponse(productId, false, null, null, GetStoreInitError( _storeInitState ) );
            return;
        }

        Product product = _storeController.products.WithID(productId);

        if ( DebugConfig.Singleton().GetLogMonetizationSystems() )
        {
            if ( product != null )
            {
                Debug.Log( "Product: " + product.definition.storeSpecificId + ", Available to Purchase: " + product.availableToPurchase );
            }
        }

        // A product missing from the store, or not available to purchase, is reported as
        // ProductUnavailable without contacting the store.
        if ( product != null && product.availableToPurchase )
        {
            // The result arrives later through ProcessPurchase or OnPurchaseFailed.
            _storeController.InitiatePurchase(product);
        }
        else
        {
            CreateResponse(productId, false, null, null, IAPPurchaseFailureReason.ProductUnavailable);
        }
    }

    private void CreateResponse(string productId, bool isSuccess, PurchaseEventArgs purchaseArgs, DateTime? purchaseDate, IAPPurchaseFailureReason _failureReason = IAPPurchaseFailureReason.None)
    {
        //Is failed purchase because of not enough internet
        if ( _failureReason == IAPPurchaseFailureReason.Unknown && Application.internetReachability == NetworkReachability.NotReachable)
        {
            _failureReason = IAPPurchaseFailureReason.NoInternet;
        }

        // Purchase args decide which event fires: present means a processed purchase and absent
        // means a failure, whatever isSuccess says.
        if ( purchaseArgs != null )
        {
            if ( OnProcessPurchase != null )
            {
                OnProcessPurchase( purchaseArgs, purchaseDate );
            }
        }
        else
        {
            if ( OnPurchaseFailedEvent != null )
            {
                OnPurchaseFailedEvent( productId, _failureReason );
            }
        }

        IAPResult result = new IAPResult
        {
            isSuccess = isSuccess,
            passType = _iapConfig.GetProductById( productId ).passType,
            failureReason = _failureReason
        };

        // The stored callback is not cleared, so it receives later responses until Purchase stores
        // another.
        _purchaseCallback.SafeInvoke( result );
    }

    private void InitPurchasing()
    {
        if (IsStoreInitialized())
        {
            return;
        }

        _builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

        // _productList is replaced by the config's list, which also sets the order
        // GetLastActiveProduct scans.
        _productList = _iapConfig.GetProductsList();

        for ( int i = 0; i < _productList.Count; i++ )
        {
            // productKind is cast directly to Unity's ProductType, so its values must line up with
            // that enum.
            _builder.AddProduct( _productList[i].GetId(), (ProductType)_productList[i].productKind );
        }

        // Initialization is asynchronous; OnInitialized or OnInitializeFailed is called later on
        // this object.
        UnityPurchasing.Initialize(this, _builder);
    }

    private IAPActiveProduct GetMaxActiveProduct( List<IAPActiveProduct> listActiveProducts )
    {
        const int initProcessValue = 0;

        int max = initProcessValue;
        // Starts from the first entry and returns any later Lifetime entry at once; otherwise the
        // latest purchase wins, and ties keep the earlier index. For example, purchases at 09:00,
        // 12:00 and 11:00 pick the 12:00 one.
        DateTime maxDate = listActiveProducts[max].GetPassPurchaseTimeStamp();

        for ( int i = 1; i < listActiveProducts.Count; i++ )
        {
            if ( listActiveProducts[i].passType == PassType.Lifetime )
            {
                return listActiveProducts[i];
            }

            var productDate = listActiveProducts[i].GetPassPurchaseTimeStamp();

            if ( productDate > maxDate )
            {
                maxDate = productDate;
                max = i;
            }
        }

        return listActiveProducts[max];
    }
}
