/*
 * Decides whether a save is stale from a daily erase hour and an inactivity window in hours, both
 * read from GeneralConfig.
 */
using System;

public static class TemporarySaveDataTimeComparisonHelper
{
	public static bool ShouldErase(DateTime uTCSaveTime)
	{
		bool erase = false;
		int eraseTime = GeneralConfig.Singleton().saveDataErasure_MilitaryTime;
		int eraseDelay = GeneralConfig.Singleton().saveDataErasure_InactivityDuration;

		DateTime currTime = DateTime.Now;
		DateTime nextErase = new DateTime( currTime.Year, currTime.Month, currTime.Day, eraseTime, 0, 0, DateTimeKind.Local );

		int compare = DateTime.Compare( currTime, nextErase );
		if ( compare < 0 ) // currTime < nextErase ... Means that we are still in the "previous days" erasure
		{
			nextErase = nextErase.AddDays( -1 );
		}
		// With erase hour 4 and delay 12: at 10:00 the last erase was today at 04:00, so saves
		// before yesterday 16:00 go. At 02:00 the last erase was yesterday at 04:00, so the cutoff
		// is 16:00 two days ago.
		DateTime eraseCutOff = nextErase.AddHours( -eraseDelay );
		// The save time is converted to local time because the cutoff was built from local time.
		compare = DateTime.Compare( uTCSaveTime.ToLocalTime(), eraseCutOff );
		if ( compare < 0 ) // uTCSaveTime < eraseCutOff
		{
			erase = true;
		}
		return erase;
	}
}
