// Why a purchase or restore failed. ProductUnavailable, UserCancelled and Unknown share their
// names with the store's PurchaseFailureReason, which EnumExtentions.ConvertTo maps by name (any
// other store reason becomes Unknown); the StoreNotInitialized values come from the store's
// initialisation result.
public enum IAPPurchaseFailureReason
{
	None,
	Unknown,
	NoInternet,
	ProductNotSupported,
	ProductUnavailable,
	UserCancelled,
	StoreNotInitialized_Unknown,
	StoreNotInitialized_AppNotKnown,
	StoreNotInitialized_NoProductsAvailable,
	StoreNotInitialized_PurchasingUnavailable
}
