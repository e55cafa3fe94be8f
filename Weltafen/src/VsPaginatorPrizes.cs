using System.Collections.Generic;
using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// Handles client-side paginator data structure, and building those, retrieving those back from the server.
	/// </summary>
	/// <remarks>
	/// An object of this type should be instantiated and fed into the GetPrizes functions
	/// and a callback function should be a passed with the call. When the response returns, the OnPageRetrieved function will be called.
	/// </remarks>
	public class VsPaginatorPrizes : IPaginator<VsPrize>
	{
		protected JSONParamsPrizeList _listParams;
		protected int _pageSize;
		protected List<List<VsPrize>> _pages;

		private CallbackRpcResultStatus _callback;

		public VsPaginatorPrizes (JSONParamsPrizeList listParams)
		{
			_pageSize = listParams.pageSize;
			_listParams = listParams;
		}
		
		/// <summary>
		/// Gets the number pages filled in this paginator instance.
		/// </summary>
		public int NumPages
		{
			get { return _pages != null ? _pages.Count : -1; }
		}

		/// <summary>
		/// Gets the number of prize objects per page in this paginator's data.
		/// </summary>
		public int NumPageEntries
		{
			get { return _pageSize; }
		}

		/// <summary>
		/// The [] indexer for VsPaginator.
		/// </summary>
		/// <value>A list of prizes in the requested page.</value>
		public List<VsPrize> this[int i]
		{
			get
			{
				if (NumPages < 0 || i < 0 || i >= NumPages)
					VsLogger.Error("Paginator: Out of Bounds!");

				return this._pages != null ? _pages[i] : null;
			}
		}

		/// <summary>
		/// The callback that is fired when the data layer has received the paginator page from the server.
		/// </summary>
		protected void OnPageRetrieved(NetRequestStatus netStatus, JSONResultCollection<VsPrize> result)
		{
			if (!netStatus.HasError)
			{
				SetPage(result);
			}
			else
			{
				VsLogger.Log("[Paginator] Failed to retrieve page.");
				
				// When the UI handles a critical error, the view records are not updated and the
				// caller's callback is never invoked.
				if (VsUI.Singleton.HandleCriticalAPIErrors(netStatus) == true)
					return;
			}
			
			VersusManager.Singleton.UpdatePrizeViewRecordsFromDownloadedList();
			
			// make callback after the pages are corrected
			_callback(netStatus);
		}

		/// <summary>
		/// Sets the page of this paginator, using the provided JSON collection.
		/// </summary>
		protected void SetPage(JSONResultCollection<VsPrize> jsonCollection)
		{
			int nTotalPages = jsonCollection.totalPageCount;

			// allocate space, and clear out all correctrly-sized previous data
			if (_pages == null)
			{
				_pages = new List<List<VsPrize>>(nTotalPages);

				for (int i = 0; i < nTotalPages; i++)
					_pages.Add(null);
			}

			// With zero total pages nothing is stored and _pages stays an empty list.
			if(nTotalPages > 0)
				_pages[jsonCollection.currentPageNumber - 1] = VsJson.ConvertCollectionToList(jsonCollection);
		}

		/// <summary>
		/// Builds a specific prize page, using this paginator.
		/// </summary>
		public void RequestPage(int pageIdx, CallbackRpcResultStatus callback)
		{
			// server is page 1 index. this is zero. thus the add.
			_listParams.page = pageIdx + 1;
			
			// this page already has data; return earlier
			if ((_pages != null) && (_pages[pageIdx] != null))
			{
				callback(new NetRequestStatus());
				return;
			}
			
			_callback = callback;
			VersusManager.Singleton.GetPrizes(_listParams, OnPageRetrieved);
		}
	}
}
