/*
 * Holds the resource paths of one emoji group and loads their sprites on demand into an array
 * indexed like the path list. It also records each loaded entry, which enables later unloading.
 * Unloading takes two steps: QueueLoadedEmojisForUnloading marks loaded entries that are absent
 * from an incoming list. UnloadEmojisInUnloadingQueue then unloads their textures and empties
 * their slots, so a later GetEmojiSprite loads them again. SetIndex supplies the group index
 * stored in each entry.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EmojiDatabaseGroup
{
	public string groupName;
	public string groupID;
	public bool includeInRandomSelection = true;

	public List<string> emojiFilePathList = new List<string>();

	/// <summary>
	/// The runtime caches below are excluded from serialization.
	/// </summary>
	[System.NonSerialized]
	private int _myIndex;

	[System.NonSerialized]
	private Sprite[] _loadedEmojisArray;

	[System.NonSerialized]
	private List<EmojiDatabaseEntry> _loadedEmojisList = new List<EmojiDatabaseEntry>();

	[System.NonSerialized]
	private List<EmojiDatabaseEntry> _unloadingQueue = new List<EmojiDatabaseEntry>();

	public void SetIndex(int index)
	{
		_myIndex = index;
	}

	public List<Sprite> GetEmojiList_Editor()
	{
		ConfirmArraySetup();

		// Loads every path straight into the array without recording entries, so these sprites are
		// never queued for unloading.
		for(int i = 0; i < emojiFilePathList.Count; i++)
		{
			_loadedEmojisArray[i] = Resources.Load(emojiFilePathList[i], typeof(Sprite)) as Sprite;
		}

		return new List<Sprite>(_loadedEmojisArray);
	}

	public int GetEmojiListCount()
	{
		return emojiFilePathList.Count;
	}

	public void QueueLoadedEmojisForUnloading(List<EmojiDatabaseEntry> incomingEmojis)
	{
		_unloadingQueue.Clear();

		//find emojis that need to be unloaded
		for(int i = 0; i < _loadedEmojisList.Count; i++)
		{
			bool unusedEmoji = true;
			
			// Each loaded entry consumes at most one matching incoming entry, which is removed
			// from the caller's list.
			for(int j = 0; j < incomingEmojis.Count; j++)
			{
				if(_loadedEmojisList[i].Equals(incomingEmojis[j]))
				{
					unusedEmoji = false;
					incomingEmojis.RemoveAt(j);
					break;
				}
			}

			if(unusedEmoji)
			{
				_unloadingQueue.Add(_loadedEmojisList[i]);
			}
		}
	}

	public void UnloadEmojisInUnloadingQueue()
	{
		// Each queued entry is removed from the loaded list, its texture is unloaded, and its slot
		// is nulled so the next request reloads it.
		for(int i = _unloadingQueue.Count - 1; i >= 0; i--)
		{
			for(int j = _loadedEmojisList.Count - 1; j >= 0; j--)
			{
				if(_unloadingQueue[i].Equals(_loadedEmojisList[j]))
				{
					_loadedEmojisList.RemoveAt(j);
					break;
				}
			}

			Resources.UnloadAsset(_loadedEmojisArray[_unloadingQueue[i].indexWithinCategory].texture);
			_loadedEmojisArray[_unloadingQueue[i].indexWithinCategory] = null;
		}

		_unloadingQueue.Clear();
	}

	public Sprite GetEmojiSprite(int index)
	{
		ConfirmArraySetup();
		
		Sprite emojiImage = null;
		
		// An empty slot means the sprite is loaded and cached now; otherwise the cached sprite is
		// returned.
		if(_loadedEmojisArray[index] == null)
		{
			emojiImage = LoadEmojiSprite(index);
		}
		else
		{
			emojiImage = _loadedEmojisArray[index];
		}

		return emojiImage;
	}

	protected void ConfirmArraySetup()
	{
		// Reallocating when the path count changes discards every cached sprite reference.
		if(_loadedEmojisArray == null || _loadedEmojisArray.Length != emojiFilePathList.Count)
		{
			_loadedEmojisArray = new Sprite[emojiFilePathList.Count];
		}
	}

	public Sprite LoadEmojiSprite(int index)
	{
		Sprite emojiImage = Resources.Load(emojiFilePathList[index], typeof(Sprite)) as Sprite;
		
		_loadedEmojisArray[index] = emojiImage;
		// The entry pairs this group's index with the emoji's index, which the unloading methods
		// use to find the slot.
		_loadedEmojisList.Add(new EmojiDatabaseEntry(_myIndex, index));

		return emojiImage;
	}

	public string GetEmojiFilePath(int index)
	{
		return emojiFilePathList[index];
	}

	public int GetLoadedEmojiSpritesCount()
	{
		ConfirmArraySetup();
		
		// Counts the non-null slots, whether they were filled by LoadEmojiSprite or by
		// GetEmojiList_Editor.
		int count = 0;

		for(int i = 0; i < _loadedEmojisArray.Length; i++)
		{
			if(_loadedEmojisArray[i] != null)
			{
				count++;
			}
		}

		return count;
	}
}
