/*
 * Carries the outcome of store initialization: success, a known failure reason, or a flag marking
 * the reason as unknown.
 */
using UnityEngine.Purchasing;

/// <summary>
/// To be used on store initialization completion.
/// </summary>
public class IAPStoreInitResult
{
	public InitializationFailureReason failureReason;
	public bool failureReasonUnknown;
	public bool isSuccess;

	public IAPStoreInitResult(bool _isSuccess, InitializationFailureReason _failureReason = InitializationFailureReason.PurchasingUnavailable)
	{
		isSuccess = _isSuccess;
		failureReason = _failureReason;
	}

	/// <summary>
	/// failureReason keeps its default here, so readers check failureReasonUnknown before it.
	/// </summary>
	public IAPStoreInitResult(bool _isSuccess, bool _failureReasonUnknown)
	{
		isSuccess = _isSuccess;
		failureReasonUnknown = _failureReasonUnknown;
	}
}
