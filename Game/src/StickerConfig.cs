/*
 * Scene singleton holding the three sticker display prefabs; Awake sets the static instance, and
 * the last awakened one wins.
 */
using UnityEngine;

public class StickerConfig : MonoBehaviour
{
    [Header("References")]
    public StickerDisplay staticStickerPrefab;
    public TouchableStickerDisplay touchableStickerPrefab;
    public SyncedStickerDisplay syncedStickerPrefab;

    protected static StickerConfig _singleton;

    protected void Awake()
    {
        _singleton = this;
    }

    public static StickerConfig Singleton()
    {
        return _singleton;
    }
}
