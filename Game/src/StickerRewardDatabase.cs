/*
 * MonoBehaviour that holds the three configured sticker reward lists and resolves sticker IDs to
 * their data through a dictionary built lazily on the first lookup.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class StickerRewardDatabase : MonoBehaviour
{
	[SerializeField]
	protected Sprite _defaultStickerSprite = null;

	[SerializeField]
	protected StickerRewardList _normalStickersList = null;

	[SerializeField]
	protected StickerRewardList _bigPrizeStickersList = null;
	[SerializeField]
	protected StickerRewardList _disabledStickersList = null;

	protected Dictionary<int, StickerRewardData> _runtimeStickerDictionary = null;

	protected List<StickerRewardList> _stickerRewardLists = new List<StickerRewardList>();


	public Sprite defaultStickerSprite { get { return _defaultStickerSprite; } }

	public List<StickerRewardList> GetStickerRewardLists()
	{
		// Built once, in the fixed order normal, big-prize, disabled; later calls return the same
		// list instance.
		if (_stickerRewardLists.Count <= 0)
		{
			_stickerRewardLists.Clear();
			_stickerRewardLists.Add(_normalStickersList);
			_stickerRewardLists.Add(_bigPrizeStickersList);
			_stickerRewardLists.Add(_disabledStickersList);
		}

		return _stickerRewardLists;
	}

	protected void PopulateStickerDictionary()
	{
		_runtimeStickerDictionary = new Dictionary<int, StickerRewardData>();

		GetStickerRewardLists();

		for (int i = 0; i < _stickerRewardLists.Count; ++i)
		{
			for (int j = 0; j < _stickerRewardLists[i].stickerRewardOptions.Count; ++j)
			{
				// Dictionary.Add throws on a repeated key, so each sticker ID must be unique
				// across all three lists.
				_runtimeStickerDictionary.Add(_stickerRewardLists[i].stickerRewardOptions[j].stickerID, _stickerRewardLists[i].stickerRewardOptions[j]);
			}
		}
	}

	public StickerRewardData GetStickerWithID(int stickerID)
	{
		if (_runtimeStickerDictionary == null)
		{
			Debug.Log("Building Sticker Dictionary");
			PopulateStickerDictionary();
		}

		if(_runtimeStickerDictionary.ContainsKey(stickerID))
			return _runtimeStickerDictionary[stickerID];

		// An unknown ID gets a fresh entry with ID -1 and the default sprite, and that entry is
		// not stored in the dictionary.
		Debug.LogError("Sticker with ID " + stickerID + " not found. Returning default sticker.");
		return new StickerRewardData(-1, _defaultStickerSprite);
	}

	public StickerRewardData GetRandomSticker()
	{
		int i = _runtimeStickerDictionary.Count;
		return _runtimeStickerDictionary[0];
	}
}
