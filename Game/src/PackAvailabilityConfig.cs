/*
 * Maps calendar months to the pack ids that are free that month, reading the current month from
 * the anti-cheat timer's last verified UTC date rather than the device clock.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Pack availability config.
/// For the subscription play challenge app, this determines premium vs free pack rotations.
/// </summary>
[CreateAssetMenu(fileName = "PackAvailabilityConfig", menuName = "ScriptableObject/PackAvailabilityConfig")]
public class PackAvailabilityConfig : ScriptableObject
{
    public List<PackRotationMonth> packRotationMonths;

    public string GetCurrentMonthString()
    {
        // InvariantCulture fixes the English month name regardless of device locale, so the result
        // is, for example, JANUARY.
        return Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC().ToString( "MMMM" , CultureInfo.InvariantCulture ).ToUpper();
    }

    public System.DateTime GetFirstSecondOfNextMonth()
    {
        System.DateTime todayInRealUTCDate = Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC();
        // Builds midnight on the first of the verified month; for a verified date of the 15th of
        // March, AddMonths gives the 1st of April at 00:00, and December rolls over to January of
        // the next year.
        System.DateTime thisMonthFirstDayInDateTime = new System.DateTime(todayInRealUTCDate.Year, todayInRealUTCDate.Month, 1,0,0,0,System.DateTimeKind.Local);
        System.DateTime nextMonthFirstDayInDateTime = thisMonthFirstDayInDateTime.AddMonths(1);

        return nextMonthFirstDayInDateTime;
    }

    public List<int> GetFreePackIdsForThisMonth() 
    {
        return GetFreePackIdsForMonth( ( Month )Cheating.DateAntiCheatTimer.GetLastVerifiedDateTimeUTC().Month );
    }

    public List<int> GetFreePackIdsForMonth( Month month )
	{
        List<int> freePackIdList = null;

		// Find the month from the config, then grab its packs.
		for ( int i = 0; i < packRotationMonths.Count; i++ )
		{
			// There is no break, so if several entries share a month the last one wins.
			if ( packRotationMonths[i].month == month )
			{
				freePackIdList = packRotationMonths[i].freePackIDs;
			}
		}

        // A month with no entry yields a new empty list rather than null.
        if ( freePackIdList == null )
        {
            freePackIdList = new List<int>();
        }

		return freePackIdList;
	}
}

[System.Serializable]
public class PackRotationMonth
{
    public Month month;
    public List<int> freePackIDs = new List<int>();
}
