using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Designer-authored pool of stickers, identified by rewardListID.
/// </summary>
[Serializable]
public class StickerRewardList
{
    [SerializeField]
    protected string _listName = string.Empty;

    [SerializeField]
    protected int _rewardListID = -1;

    //This is a key field on designer prefabs, minor changes to this prefab will invalidate old cache data.
    [SerializeField]
    protected int _precalculatedHashCode = -1;

    [SerializeField]
    protected List<StickerRewardData> _stickerRewardOptions = new List<StickerRewardData>();

    public string listName { get { return _listName; } }
    public int rewardListID { get { return _rewardListID; } }
    /// <summary>
    /// Read-only view, so callers cannot alter the pool through this property.
    /// </summary>
    public ReadOnlyCollection<StickerRewardData> stickerRewardOptions { get { return _stickerRewardOptions.AsReadOnly(); } }

    public int GetPrecalculatedHashCode()
    {
        return _precalculatedHashCode;
    }
}
