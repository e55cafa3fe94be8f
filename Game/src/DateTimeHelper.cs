using System;

public static class DateTimeHelper
{

	#region Greater Than or Less Than
	
	/// <summary>
	/// Returns true if the first datetime is 'on or after' the second datetime.
	/// </summary>
	public static bool IsOnOrAfter(this DateTime dateTimeA, DateTime dateTimeB)
	{
		int result = DateTime.Compare(dateTimeA, dateTimeB);
		return (result >= 0);
	}

	/// <summary>
	/// Returns true if the first datetime is 'on or before' the second datetime.
	/// </summary>
	public static bool IsOnOrBefore(this DateTime dateTimeA, DateTime dateTimeB)
	{
		int result = DateTime.Compare(dateTimeA, dateTimeB);
		return (result <= 0);
	}

	/// <summary>
	/// Returns true if the first datetime is after the second datetime.
	/// </summary>
	public static bool IsAfter(this DateTime dateTimeA, DateTime dateTimeB)
	{
		int result = DateTime.Compare(dateTimeA, dateTimeB);
		return (result > 0);
	}

	/// <summary>
	/// Returns true if the first datetime is before the second datetime.
	/// </summary>
	public static bool IsBefore(this DateTime dateTimeA, DateTime dateTimeB)
	{
		int result = DateTime.Compare(dateTimeA, dateTimeB);
		return (result < 0);
	}

	/// <summary>
	/// Returns true if the two datetimes are equal.
	/// Technically you could use == but this is safer due to how DateTimes work.
	/// </summary>
	public static bool IsExactlyOn(this DateTime dateTimeA, DateTime dateTimeB)
	{
		int result = DateTime.Compare(dateTimeA, dateTimeB);
		return (result == 0);
	}
	#endregion


	/// <summary>
	/// Whole days from A until B, rounded up. Example: 1 day 2 hours gives 2, exactly 3 days gives
	/// 3, and zero or a negative span gives 0.
	/// </summary>
	public static int DaysUntil(this DateTime dateTimeA, DateTime dateTimeB)
	{
		TimeSpan timeUntilEnd = dateTimeB.Subtract(dateTimeA);
		int daysUntilEnd = timeUntilEnd.Days;

		if (timeUntilEnd > new TimeSpan(0)) {
			// TimeSpan.Days truncates toward zero, so any leftover part of a day has to be counted
			// as one more day.
			if (timeUntilEnd != new TimeSpan(daysUntilEnd, 0, 0, 0)) {
				//If the subtraction is > 0 but not an exact multiple of a day, 
				        //then it seems to be rounding all the way to 0, so up that by 1 in this case
				daysUntilEnd++;
			}
		} else {
			daysUntilEnd = 0;
		}

		return daysUntilEnd;
	}

}
