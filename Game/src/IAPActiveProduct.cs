using System;

// A pass this device (or the paired one) holds: its store item, when it was bought and the
// transaction. Time left is measured against the anti-cheat clock, not the device clock.
public class IAPActiveProduct
{
	public readonly IAPStoreItem product;
	public readonly PassType passType;
	public readonly string transactionID;

	protected readonly DateTime _purchaseDate;

	public IAPActiveProduct(IAPStoreItem product, DateTime purchaseDate, PassType passType, string transactionID)
	{
		this.product = product;
		this.passType = passType;
		this.transactionID = transactionID;
		_purchaseDate = purchaseDate;
	}

	public DateTime GetPassPurchaseTimeStamp()
	{
		return _purchaseDate;
	}

	// Purchase date plus the pass's days, minus the verified time; zero once that has passed.
	// Passes without a day count (Lifetime 0, premium -1) have nothing left to count down.
	public TimeSpan GetTimeRemaining()
	{
		TimeSpan remaining = _purchaseDate.AddDays(product.passDuration) - Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC();
		return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
	}
}
