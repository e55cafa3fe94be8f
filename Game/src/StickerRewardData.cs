/*
 * Serializable pairing of a sticker ID with its sprite. The protected fields carry SerializeField
 * so Unity stores them, and the sprite defaults to null when not given.
 */
using System;
using UnityEngine;

[Serializable]
public class StickerRewardData
{
    [SerializeField]
    protected int _stickerID;

    [SerializeField]
    protected Sprite _sprite;

    public StickerRewardData(int myStickerID, Sprite mySprite = null)
    {
        _stickerID = myStickerID;
        _sprite = mySprite;
    }

    public int stickerID
    {
        get { return _stickerID; }
        set { _stickerID = value; }
    }

    public Sprite sprite
    {
        get { return _sprite; }
        set { _sprite = value; }
    }
}
