/*
 * Serializable page of results: an item array, a count, the current page number and the total page
 * count.
 */
using System;

namespace Weltafen {
	[Serializable]
	public struct JSONResultCollection<T> {
		public T[] collection;
		public int count;
		public int currentPageNumber;
		public int totalPageCount;
	}
}
