/*
 * Holds one player's saved state (photo as JPG bytes, total, round and tier scores, ID, reward
 * tier, last-modified time) next to runtime-only textures and stickers. The photo moves between
 * texture and bytes: SavePlayerPhotoToByteArray encodes it, LoadSelfieTexture decodes it and
 * resets the sticker containers, and UnloadSelfieTexture destroys it, with _fullyLoaded recording
 * which state holds. A temporary photo can be staged and later promoted by
 * FinalizeTempPlayerPhoto. Stickers live in a list, whose order is their layering, and in a
 * dictionary keyed by sticker ID, and both are updated together.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[Serializable]
public class PlayerData
{
    [SerializeField] protected byte[] _playerPhotoByteArray;
    [SerializeField] protected int _totalScore;
    [SerializeField] protected int _roundScore;
    [SerializeField] protected int _tierScore;
    [SerializeField] protected int _playerID;
    [SerializeField] protected int _rewardTierIndex;
    [SerializeField] protected DateTime _lastModified;
    
    /// <summary>
    /// The fields marked NonSerialized are rebuilt at runtime by LoadSelfieTexture or the setters
    /// rather than restored from saved data.
    /// </summary>
    [NonSerialized] protected Texture2D _playerPhoto;
    [NonSerialized] protected Texture2D _tempPlayerPhoto;
    [NonSerialized] protected List<StickerData> _stickers = new List<StickerData>();
    [NonSerialized] protected Dictionary<int, StickerData> _stickerDictionary = new Dictionary<int, StickerData>();
    [NonSerialized] protected bool _fullyLoaded;

    public PlayerData(Texture2D image, int totalScore, int ID, DateTime lastModified, int rewardTierIndex = -1)
    {
        _playerPhoto = image;
        SavePlayerPhotoToByteArray();
        
        _totalScore = totalScore;
        _roundScore = 0;
        _tierScore = 0;
        _playerID = ID;
        _lastModified = lastModified;
        _rewardTierIndex = rewardTierIndex;

        _fullyLoaded = true;
    }

    /// <summary>
    /// Only the ID and timestamp come from the struct. _fullyLoaded starts false here, so
    /// LoadSelfieTexture runs its load branch, but no photo bytes are set yet.
    /// </summary>
    public PlayerData(PlayerData_NetworkStruct playerData)
    {
        _playerID = playerData.playerID;
        
        // ToBinary and FromBinary round-trip the DateTime together with its Kind.
        _stickers = new List<StickerData>();
        _lastModified = DateTime.FromBinary(playerData.lastModifiedBinary);
        
        LoadSelfieTexture();
    }

    public Texture2D playerPhoto
    {
        get { return _playerPhoto; }
    }
    
    public Texture2D tempPlayerPhoto
    {
        get { return _tempPlayerPhoto; }
    }

    public int totalScore
    {
        get { return _totalScore; }
    }
    
    public int roundScore
    {
        get { return _roundScore; }
    }
    
    public int tierScore
    {
        get { return _tierScore; }
    }

    public int playerID
    {
        get { return _playerID; }
    }
    
    public DateTime lastModified
    {
        get { return _lastModified; }
    }
    
    public int rewardTierIndex
    {
        get { return _rewardTierIndex; }
    }
    
    public ReadOnlyCollection<StickerData> stickers
    {
        get { return _stickers.AsReadOnly(); }
    }
    
    public bool fullyLoaded
    {
        get { return _fullyLoaded; }
    }

    public void LoadSelfieTexture()
    {
        if(!_fullyLoaded)
        {
            _stickers = new List<StickerData>();
            _stickerDictionary = new Dictionary<int, StickerData>();
            if(_playerPhotoByteArray != null)
            {
                // Takes the square root of length divided by 3, for example 30000 bytes gives
                // 10000 and then a side of 100.
                int squareDimension = GetSquareDimensionsFromJPGByteArray(_playerPhotoByteArray);
                _playerPhoto = new Texture2D(squareDimension, squareDimension, TextureFormat.RGB24, false);
                _playerPhoto.LoadImage(_playerPhotoByteArray);
            }
            _fullyLoaded = true;
        }
        else
        {
            Debug.LogWarning("Player with ID " + _playerID + " was already fully loaded.");
        }
    }
    
    public void UnloadSelfieTexture()
    {
        // Without the flag check, a second unload would also clear the flag for a texture that was
        // set but never saved.
        if(_fullyLoaded)
        {
            if(_playerPhoto != null)
            {
                // The true argument allows destroying textures that Unity treats as assets.
                UnityEngine.Object.DestroyImmediate(_playerPhoto, true);
                _playerPhoto = null;
            }
            _fullyLoaded = false;
        }
    }

    public void UnloadTempSelfieTexture()
    {
        if(_tempPlayerPhoto != null)
        {
            UnityEngine.Object.DestroyImmediate(_tempPlayerPhoto, true);
            _tempPlayerPhoto = null;
        }
    }

    public int GetSquareDimensionsFromJPGByteArray(byte[] byteArray)
    {
        return (int)Mathf.Sqrt((float)(byteArray.Length / 3));
    }

    public bool Equals(PlayerData other)
    {
        // Only the ID is compared, so two instances with different scores or photos are still
        // equal.
        if(other == null)
        {
            return false;
        }

        return _playerID == other._playerID;
    }
    
    public void SetLastModified(DateTime lastModified)
    {
        _lastModified = lastModified;
    }
    
    public void SetPlayerPhoto(Texture2D image)
    {
        // Destroys the current texture before the new one replaces it.
        UnloadSelfieTexture();
        _playerPhoto = image;
        SavePlayerPhotoToByteArray();
        _fullyLoaded = true;
    }
    
    public void SetTempPlayerPhoto(Texture2D image)
    {
        UnloadTempSelfieTexture();
        _tempPlayerPhoto = image;
    }
    
    public bool HasTempPlayerPhoto()
    {
        return _tempPlayerPhoto != null;
    }
    
    public void FinalizeTempPlayerPhoto()
    {
        if(HasTempPlayerPhoto())
        {
            SetPlayerPhoto(_tempPlayerPhoto);
            
            // Clearing the reference matters because the same texture is now the main photo, and a
            // later UnloadTempSelfieTexture would otherwise destroy it.
            _tempPlayerPhoto = null;
        }
    }
    
    public void StartRound()
    {
        _roundScore = 0;
    }

    public void SetRoundScore(int score)
    {
        _roundScore = score;
    }
    
    public void SetTierScore(int score)
    {
        _tierScore = score;
    }
    
    public void SetTotalScore(int score)
    {
        _totalScore = score;
    }
    
    public void SetRewardTierIndex(int index)
    {
        _rewardTierIndex = index;
    }

    public void PullRoundScorePointIntoTierScore()
    {
        // Moves one point per call, for example round 3 and tier 0 become round 2 and tier 1, and
        // it stops at round 0.
        if(_roundScore > 0)
        {
            _roundScore--;
            _tierScore++;
        }
    }

    public void AcquireSticker(int stickerID)
    {
        // A new sticker goes on top of the stack, at the index equal to the current count.
        int layeringIndex = _stickers.Count;
        
        StickerData newSticker = new StickerData(stickerID, layeringIndex, Vector2.zero, Vector2.zero, 0f, false, true);
        
        _stickers.Add(newSticker);
        // A duplicate stickerID makes Dictionary.Add throw, after the list has already taken the
        // sticker.
        _stickerDictionary.Add(stickerID, newSticker);
    }

    public StickerData GetStickerWithID(int stickerID)
    {
        // An unknown ID throws KeyNotFoundException.
        return _stickerDictionary[stickerID];
    }
    
    public StickerData RemoveStickerWithID(int stickerID)
    {
        StickerData sticker = _stickerDictionary[stickerID];
        // The remaining stickers keep their old layering indices, with a gap, until
        // CompressAllStickerLayering runs.
        _stickers.Remove(sticker);
        _stickerDictionary.Remove(stickerID);
        return sticker;
    }
    
    //Layering Indices will not fluctuate after this is called
    public void ChangeStickerLayeringIndex(int stickerID, int layeringIndex)
    {
        StickerData sticker = _stickerDictionary[stickerID];
        if(sticker != null)
        {
            //Move sticker
            _stickers.Remove(sticker);
            // After the removal, layeringIndex must be between 0 and the reduced count. For
            // example, moving C to 0 in [A,B,C] gives [C,A,B].
            _stickers.Insert(layeringIndex, sticker);
        }
        else
        {
            Debug.LogError("Unable to find sticker with ID " + stickerID);
        }
        
        //Compress
        CompressAllStickerLayering();
    }

    protected void CompressAllStickerLayering()
    {
        for(int i = 0; i < _stickers.Count; i++)
        {
            // Rewrites each index to its list position, so [C,A,B] gets 0, 1 and 2.
            _stickers[i].SetLayeringIndex(i);
        }
    }

    public void NextRewardTier()
    {
        // The tier score restarts at 0 for each new tier.
        _tierScore = 0;
        _rewardTierIndex++;
    }

    public void SavePlayerPhotoToByteArray()
    {
        if(_playerPhoto != null)
        {
            _playerPhotoByteArray = _playerPhoto.EncodeToJPG();
        }
    }
    
    public PlayerData_NetworkStruct GetAsNetworkStruct()
    {
        // Only the ID and the timestamp travel in the struct. Scores, photo and stickers are not
        // included.
        PlayerData_NetworkStruct networkStruct = new PlayerData_NetworkStruct()
        {
            playerID = _playerID,
            lastModifiedBinary = _lastModified.ToBinary()
        };
        
        return networkStruct;
    }
}
