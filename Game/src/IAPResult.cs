using UnityEngine.Purchasing;

/// <summary>
/// To be used on purchase completion or restore completion.
/// </summary>
public class IAPResult
{
	/// <summary>
	/// On failure, passType may still hold the pass that was attempted, while isSuccess and
	/// failureReason describe the outcome.
	/// </summary>
	public PassType passType;
	public IAPPurchaseFailureReason failureReason;
	public bool isSuccess;
}
