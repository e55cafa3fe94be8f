/*
 * Tracks at most one trivia entry whose phrase GIF is being fetched through the GiphyManager
 * singleton, and reports the result through OnGifDownloaded along with the entry and whether the
 * GIF is valid. Starting a new download cancels the previous one, and a request counter discards
 * results that arrive late.
 */
using UnityEngine;
using System;

public static class GiphyCacheManager
{
	public static Action<GifData, TriviaPackEntry, bool> OnGifDownloaded = (GifData a, TriviaPackEntry b, bool c) => { };
	private static TriviaPackEntry _entryBeingDownloaded;
	private static int _downloadRequestId;

	public static void DownloadPhraseGif(TriviaPackEntry triviaEntry)
	{
		CancelDownload(_entryBeingDownloaded);
		_entryBeingDownloaded = triviaEntry;
		// The counter is incremented before the fetch starts, so the callback can compare its
		// captured id with the latest one.
		int requestId = ++_downloadRequestId;
		GiphyManager.Singleton.FetchGif(_entryBeingDownloaded.wordPhrase, (GifData gifData) =>
		{
			// A result from a fetch that a newer request replaced belongs to no current entry.
			if (requestId == _downloadRequestId)
			{
				HandleGifDownloaded(gifData);
			}
		});
	}

	public static void HandleGifDownloaded(GifData gifData)
	{
		bool downloaded = gifData.IsValid;
		OnGifDownloaded(gifData, _entryBeingDownloaded, downloaded);
		// Clearing the entry afterwards means a later CancelDownload for this entry does nothing.
		_entryBeingDownloaded = null;
	}

	public static void CancelDownload(TriviaPackEntry triviaEntry)
	{
		if (triviaEntry != null && _entryBeingDownloaded == triviaEntry)
		{
			GiphyManager.Singleton.CancelFetchGif(_entryBeingDownloaded.wordPhrase);
			_entryBeingDownloaded = null;
		}
	}
}
