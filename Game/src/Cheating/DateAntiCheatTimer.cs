using System;
using System.Collections;
using System.Globalization;
using FSG.iOSKeychain;
using UnityEngine;

namespace Cheating
{
	// The clock pass expiry and the monthly free packs are measured against. It only moves forward:
	// the verified time is the later of the device's UTC time and the last time saved in the
	// keychain, so setting the device clock back does not bring an expired pass back. There is no
	// IOnlineTime source in the game, so nothing online feeds it.
	public class DateAntiCheatTimer : ITimer
	{
		// Each tick saves the device time, so a clock set back afterwards still reads this time.
		public IEnumerator Tick()
		{
			SaveLastVerifiedDateTime(DateTime.UtcNow.GetTimestamp());

			yield return null;
		}

		public float delay
		{
			get { return 60; }
		}

		// The fake time of DebugConfig replaces the clock only in a debug build, and it is never
		// saved, so leaving debug mode gives the real clock back.
		public static DateTime GetLastVerifiedDateTimeUTC()
		{
			if (DebugConfig.IsDebugMode() && DebugConfig.Singleton().GetUseFakeLastVerifiedTime())
			{
				return DebugConfig.Singleton().GetFakeLastVerifiedTimeUTC();
			}

			DateTime now = DateTime.UtcNow;
			DateTime lastSaved = LoadLastSavedDateTimeUTC();
			return lastSaved > now ? lastSaved : now;
		}

		// Takes a timestamp made by DateTime.GetTimestamp (Unix seconds). A time earlier than the one
		// saved is ignored, so nothing can move the saved clock back.
		public static void SaveLastVerifiedDateTime(string timestamp)
		{
			DateTime newTime;
			if (!TryParseTimestamp(timestamp, out newTime))
			{
				Debug.LogError("DateAntiCheatTimer: '" + timestamp + "' is not a timestamp.");
				return;
			}

			if (newTime > LoadLastSavedDateTimeUTC())
			{
				Keychain.SetValue(KeychainKeys.AntiCheatKey, newTime.GetTimestamp(), true);
			}
		}

		// DateTime.MinValue when nothing (or nothing readable) is saved.
		protected static DateTime LoadLastSavedDateTimeUTC()
		{
			DateTime lastSaved;
			return TryParseTimestamp(Keychain.GetValue(KeychainKeys.AntiCheatKey), out lastSaved) ? lastSaved : DateTime.MinValue;
		}

		protected static bool TryParseTimestamp(string timestamp, out DateTime utcDateTime)
		{
			long seconds;
			utcDateTime = DateTime.MinValue;
			if (!long.TryParse(timestamp, NumberStyles.Integer, CultureInfo.InvariantCulture, out seconds)
				|| seconds < DateTimeOffset.MinValue.ToUnixTimeSeconds() || seconds > DateTimeOffset.MaxValue.ToUnixTimeSeconds())
			{
				return false;
			}

			utcDateTime = DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
			return true;
		}
	}
}
