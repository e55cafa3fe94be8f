using UnityEngine;

namespace Weltafen
{
	/// <summary>
	///  Used to track whether or not this client has viewed a certain prize.
	/// </summary>
	[System.Serializable]
	public struct VsPrizeViewRecord
	{
		public string id;
		public bool popUpShown;
		public bool bannerShown;
		public bool detailsViewed;

		public VsPrizeViewRecord(string _id)
		{
			this.id = _id;

			this.popUpShown		= false;
			this.bannerShown	= false;
			this.detailsViewed	= false;
		}

		/// <summary>
		/// Set this record's prize as viewed, for the specified means of viewing.
		/// </summary>
		public void SetViewed(VsMeansOfViewingPrize _meansOfViewing)
		{
			switch(_meansOfViewing)
			{
				case VsMeansOfViewingPrize.PopUp:
					this.popUpShown = true;
					break;
				case VsMeansOfViewingPrize.Banner:
					this.bannerShown = true;
					break;
				case VsMeansOfViewingPrize.DetailsPage:
					this.detailsViewed = true;
					break;
			}
		}

		/// <summary>
		/// Check whether or not this record's prize has been viewed in the provided manner.
		/// </summary>
		public bool HasBeenViewed(VsMeansOfViewingPrize _meansOfViewing)
		{
			switch(_meansOfViewing)
			{
				case VsMeansOfViewingPrize.PopUp:
					return this.popUpShown;
				case VsMeansOfViewingPrize.Banner:
					return this.bannerShown;
				case VsMeansOfViewingPrize.DetailsPage:
					return this.detailsViewed;
			}

			// Reached only for a means of viewing not covered by the cases above.
			VsLogger.Error("VsPrizeViewRecord - tried to check if has been viewed, but didn't have a case for the provided means! " + Time.time);
			return false;
		}
	}
}
