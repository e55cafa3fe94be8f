/*
 * Serializable record of one prize, with fields named as the JSON keys they are filled from.
 * Helpers turn the won timestamp into a local date label, map the drawing state to a sweepstakes
 * label, and test the prize type name.
 */
using UnityEngine;

namespace Weltafen
{
	/// <summary>
	///  Holds the data for a prize instance
	/// </summary>
	[System.Serializable]
	public class VsPrize
	{
		[System.Serializable]
		public struct Drawing
		{
			public string id;
			public string drawdate;
			public string state;
		}

		public string prizeId;
		public string campaignId;
		public string challengeInstanceId;
		public string prizeProviderId;

		public string displayDescription;
		public string displayName;
		public string displayRedemptionProcedure;

		public string wonAt;
		public string redeemedAt;
		public string fulfilledAt;

		public string imageUrl;
		public string logoUrl;
		public string[] pictureUrls;
	
		public Drawing drawing;

		public string token;

		public string state;
		public int value;
		public string fulfillmentMethod;

		public JSONPrizeType prizeType;

		protected static string[] _prizeTypeStrings = new string[]
		{
			"c809ee4c-fd1d-43d3-86ce-1d713799fafb",
			"6b181be6-621f-4b22-8db3-e19bbd5d3758",
			"3a2666ae-35b3-4fbe-8a5a-149fc730808a",
			"2b48416e-ca29-4111-9d05-0e8ccf338155",
			"501c5bd2-223f-430a-ba98-0594105d4791"
		};

		public string GetDateWonAtString()
		{
			// RoundtripKind keeps the UTC or offset kind of an ISO string, so a timestamp ending
			// in Z is converted to the device's zone below and the shown day can differ from the
			// UTC day.
			System.DateTime dt_won_at = System.DateTime.Parse(wonAt, null, System.Globalization.DateTimeStyles.RoundtripKind);

			string str_won_at_human_readable = "Won on " + dt_won_at.ToLocalTime().ToString("MM/dd/yyyy");

			return str_won_at_human_readable;
		}

		public string GetSweepstakeStatusString()
		{
			// Matches are exact and case-sensitive; any other state, null included, falls through
			// to the empty string.
			if (this.drawing.state == "pending")
				return "Sweepstakes Open";
			if (this.drawing.state == "drawn")
				return "Sweepstakes Closed";

			return string.Empty;
		}

		/// <summary>
		/// True only for an exact, case-sensitive match of the type name.
		/// </summary>
		public bool IsSweepstakeTicket { get { return prizeType.name == "Sweepstake Ticket"; } }
	}
}
