using System.Collections.Generic;
using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// Handles client-side paginator data structure, and building those, retrieving those back from the server.
	/// </summary>
	/// <remarks>
	/// An object of this type should be instantiated and fed into the RetrieveChallengePage, and/or RetrieveChallengePage functions
	/// and a callback function should be a passed with the call. When the response returns, the OnPageRetrieved function will be called.
	/// </remarks>
	public class VsPaginatorChallenges : IPaginator<VsChallenge>
	{
		protected VsChallengeListType _listType;
		protected JSONParamsChallengeList _listParams;
		protected int _pageSize;
		protected List<List<VsChallenge>> _pages;

		private CallbackRpcResultStatus _callback;

		public VsPaginatorChallenges (VsChallengeListType listType, JSONParamsChallengeList listParams)
		{
			_listType = listType;
			_listParams = listParams;
			
			// used by the paginator object to track page data.
			_pageSize = listParams.pageSize;
		}
		
		/// <summary>
		/// Gets the number of loaded challenges.
		/// </summary>
		/// <value>The number of loaded challenges.</value>
		public int LoadedChallengeCount
		{
			get
			{
				// Only the first page is counted, and expired challenges on it are skipped.
				if (this._pages == null)		return 0;
				else if (this._pages.Count == 0) return 0;
				else if (this._pages[0] == null) return 0;

				int nLoadedCount = 0;
				for (int i = 0; i < this._pages[0].Count; i++)
				{
					if (!_pages[0][i].IsExpired)
						nLoadedCount++;
				}

				return nLoadedCount;
			}
		}

		/// <summary>
		/// Gets the number pages filled in this paginator instance.
		/// </summary>
		public int NumPages
		{
			// -1 means no page has been received yet, distinct from a response with zero pages.
			get { return _pages != null ? _pages.Count : -1; }
		}

		/// <summary>
		/// Gets the number of challenge objects per page in this paginator's data.
		/// </summary>
		public int NumPageEntries
		{
			get { return _pageSize; }
		}

		/// <summary>
		/// The [] indexer for VsPaginator.
		/// </summary>
		/// <value>A list of challenges in the requested page.</value>
		public List<VsChallenge> this[int i]
		{
			get
			{
				// Out-of-range indexes are only logged; the list access below still throws for
				// them.
				if (NumPages < 0 || i < 0 || i >= NumPages)
					VsLogger.Error("Paginator: Out of Bounds!");

				return this._pages != null ? _pages[i] : null;
			}
		}

		/// <summary>
		/// The callback that is fired when the data layer has received the paginator page from the server.
		/// </summary>
		protected void OnPageRetrieved(NetRequestStatus netStatus, JSONResultCollection<VsChallenge> result)
		{
			// The data-layer callback fires before SetPage, so listeners run before the new page
			// is stored.
			if (netStatus.HasError)
			{
				UserDefinableCallback(TrySucceedFail.Fail);
				VsLogger.Log("[Paginator] Failed to retrieve page (" + _listType.ToString() + ")");
			}
			else
			{
				UserDefinableCallback(TrySucceedFail.Succeed);
				SetPage(result);
			}
			
			// make callback after the pages are corrected
			_callback(netStatus);
		}

		/// <summary>
		/// Helper function that calls the correct callback based on the challenge list type of this instance.
		/// </summary>
		protected void UserDefinableCallback(TrySucceedFail _trySucceedFail)
		{
			switch(_listType)
			{
				case VsChallengeListType.Available:
					VsCallbackManager.Singleton.Call(VsDataLayerAction.GetAvailableChallenges, _trySucceedFail);
					break;

				case VsChallengeListType.Active:
					VsCallbackManager.Singleton.Call(VsDataLayerAction.GetActiveChallenges, _trySucceedFail);
					break;

				case VsChallengeListType.History:
					VsCallbackManager.Singleton.Call(VsDataLayerAction.GetHistoryChallenges, _trySucceedFail);
					break;
			}
		}

		/// <summary>
		/// Sets the page of this paginator, using the provided JSON collection.
		/// </summary>
		protected void SetPage(JSONResultCollection<VsChallenge> jsonCollection)
		{
			int nTotalPages = jsonCollection.totalPageCount;
			
			// allocate space, and clear out all correctrly-sized previous data
			_pages = new List<List<VsChallenge>>(nTotalPages);

			for (int i = 0; i < nTotalPages; i++)
				_pages.Add(null);
			
			// currentPageNumber is 1-based; a value of 0 would index -1 and throw.
			if (_pages.Count >= jsonCollection.currentPageNumber)
				_pages[jsonCollection.currentPageNumber - 1] = VsJson.ConvertCollectionToList(jsonCollection);

			VsLogger.Log("Displaying Received Challenge Data: ");
			// Uses the reported count rather than the array length, so the two must agree.
			for (int i = 0; i < jsonCollection.count; i++)
			{
				if (_listType == VsChallengeListType.Available)
					VsLogger.Log(jsonCollection.collection[i].challengeStructureId);
				else
					VsLogger.Log(jsonCollection.collection[i].challengeInstanceId);
			}
		}

		/// <summary>
		/// Builds a specific challenge page, using this paginator.
		/// </summary>
		public void RequestPage(int pageIdx, CallbackRpcResultStatus callback)
		{
			// client session has not yet been retrieved - return early and do not proceed to the api request
			if (string.IsNullOrEmpty(VersusManager.Singleton.SessionId))
				return;
			
			// Only one pending callback is kept; a second request before the first reply replaces
			// it.
			_callback = callback;

			// otherwise kosher to continue to build the request

			// server is page 1 index. this is zero. thus the add.
			_listParams.page = pageIdx + 1;

			switch(_listType)
			{
				case VsChallengeListType.Available:
					VersusManager.Singleton.GetAvailableChallenges(_listParams, OnPageRetrieved);
					break;
				
				case VsChallengeListType.Active:
					VersusManager.Singleton.GetActiveChallenges(_listParams, OnPageRetrieved);
					break;
			
				case VsChallengeListType.History:
					VersusManager.Singleton.GetHistoryChallenges(_listParams, OnPageRetrieved);
					break;
			}
		}
		
		/// <summary>
		/// Used to call an arbitrary function on each challenge.
		/// </summary>
		/// <param name="funcOnChallenge"></param>
		public void CallFuncOnAllChallenges(FuncOnChallenge _func_on_challenge)
		{
			if (_pages == null)
				return;
			
			for (int i = 0; i < _pages.Count; i++)
			{
				if (_pages[i] == null)
					continue;
				
				for (int j = 0; j < _pages[i].Count; j++)
				{
					_func_on_challenge(_pages[i][j]);
				}
			}
		}
	}
}
