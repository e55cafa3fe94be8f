/*
 * Fills its rect with balloons and keeps them matched across devices. On the Input role,
 * SetupBalloon starts a coroutine that picks a position, sprite and emoji for each balloon, spawns
 * it locally and sends the same values over the network layer, so another device can call
 * SpawnBalloon with identical arguments. Positions travel as fractions of the half-size (within
 * ±0.6 on each axis) and become anchored positions only against the local rect. TapBalloon
 * forwards a tap to a balloon by its list index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonFiller : RectTransformBehaviour
{
    const int MAX_TIMES_TO_TRY_BALLOON_PLACEMENT = 20; //Sanity to keep us from doing big loops and freezing the game.

    [SerializeField] protected Sprite _defaultEmojiSprite;
    [SerializeField] protected float _secretEmojiProbability; //0.0f - 1.0f

    [Header("Settings")]
    [SerializeField] protected List<Color32> _balloonColors = new List<Color32>();
    [SerializeField] protected List<Sprite> _balloonSprites = new List<Sprite>();
    [SerializeField] protected List<Sprite> _secretEmojiSprites = new List<Sprite>();
    [SerializeField] protected float _allowableBalloonDistance = 50f;
    /// <summary>
    /// List position equals each balloon's index, because SpawnBalloon passes the current count
    /// before adding.
    /// </summary>
    protected List<Balloon> _balloons = new List<Balloon>();

    protected int _index;

    protected int _balloonsToSpawn;
    protected Balloon _balloonPrefab;

    public void SetupBalloon(SOLBEZODisplayType displayType, Balloon balloonPrefab, int numBalloons, int index)
    {
        _index = index;
        _displayType = displayType;
        _balloonPrefab = balloonPrefab;
        _balloonsToSpawn = numBalloons;
        // Only the Input device chooses balloons; other roles build theirs solely through
        // SpawnBalloon calls.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            StartCoroutine(DoSpawnTyperBalloons());
        }
    }

    protected IEnumerator DoSpawnTyperBalloons()
    {
        yield return null;
        for (int i = 0; i < _balloonsToSpawn; i++)
        {
            Vector2 randomBalloonPos = GetRandomBalloonPos();
            int spriteIndex = Random.Range(0, _balloonSprites.Count);
            int emojiIndex = GetRandomSecretEmojiSpriteIndex();
            SpawnBalloon(randomBalloonPos, spriteIndex, emojiIndex);
            // The network call is skipped when there is no layer, while the balloon is still
            // spawned locally.
            if (SOLBEZONetworkLayer.Doubleton(_displayType) != null) SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSpawnBalloon(_index, randomBalloonPos, spriteIndex, emojiIndex);
        }
    }

    protected Vector2 GetRandomBalloonPos()
    {
        int timesTriedBalloonPlacement = 0;
        Vector2 pos = new Vector2();
        do
        {
            // Each axis falls in [-0.6, 0.6]: (1, -0.5) becomes (0.6, -0.3), which a 400x300 rect
            // turns into the anchored position (120, -45).
            pos = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * 0.6f;
            timesTriedBalloonPlacement++;

            // On the 20th try the candidate is kept even if it still lies too close to another
            // balloon.
            if (timesTriedBalloonPlacement >= MAX_TIMES_TO_TRY_BALLOON_PLACEMENT)
            {
                break;
            }
        } while (IsAnchoredPosTooCloseToExistingBalloon(ConvertRelativePositionToAnchoredPosition(pos), _allowableBalloonDistance));
        // The relative position is returned, not the anchored one, so a receiving device scales it
        // by its own rect size.
        return pos;
    }

    protected bool IsAnchoredPosTooCloseToExistingBalloon(Vector2 pos, float allowableDistance)
    {
        bool isTooClose = false;
        for (int j = 0; j < _balloons.Count; j++)
        {
            // Compares anchored positions directly, so the allowed distance is in the parent
            // rect's units.
            float distance = Vector2.Distance(pos, _balloons[j].rectTransform.anchoredPosition);
            if (distance < allowableDistance)
            {
                isTooClose = true;
                break;
            }
        }
        return isTooClose;
    }

    protected int GetRandomSecretEmojiSpriteIndex()
    {
        int index = -1;
        // With a probability of 0.25, about a quarter of balloons get a listed emoji; the rest get
        // -1, which GetSecretEmojiSprite maps to the default emoji sprite. An empty emoji list
        // gives index 0, which maps to no sprite.
        float val = Random.Range(0f, 1f);
        if (val <= _secretEmojiProbability)
        {
            index = Random.Range(0, _secretEmojiSprites.Count);
        }
        return index;
    }

    protected Vector2 ConvertRelativePositionToAnchoredPosition(Vector2 relativePosition)
    {
        return new Vector2 {
            x = relativePosition.x * Mathf.Abs(this.rectTransform.sizeDelta.x / 2f),
            y = relativePosition.y * Mathf.Abs(this.rectTransform.sizeDelta.y / 2f)
        };        
    }

    public void SpawnBalloon(Vector2 relativePosition, int balloonSpriteIndex, int secretEmojiSpriteIndex)
    {
        Vector2 anchoredPosition = ConvertRelativePositionToAnchoredPosition(relativePosition);

        Balloon balloon = Instantiate(_balloonPrefab, rectTransform);
        balloon.rectTransform.anchoredPosition = anchoredPosition;
        
        // _balloons.Count is read before Add, so the index given to the balloon equals its
        // position in the list.
        balloon.Setup(_displayType, _balloonSprites[balloonSpriteIndex], _balloons.Count, _index, GetSecretEmojiSprite(secretEmojiSpriteIndex));
        
        _balloons.Add(balloon);
    }

    public void TapBalloon(int index)
    {
        // Out-of-range indices and destroyed entries are ignored, so a stray network tap does
        // nothing.
        if (index >= 0 && index < _balloons.Count && _balloons[index] != null)
        {
            _balloons[index].Tap();
        }
    }

    //A value of -1 indicates no spceific emoji.
    public Sprite GetSecretEmojiSprite(int secretEmojiIndex)
    {
        // Any index outside the list other than -1 yields null, which makes Balloon hide its
        // emoji.
        Sprite emojiSprite = null;
        if (secretEmojiIndex >= 0 && secretEmojiIndex < _secretEmojiSprites.Count)
        {
            emojiSprite = _secretEmojiSprites[secretEmojiIndex];
        }
        else if (secretEmojiIndex == -1)
        {
            emojiSprite = _defaultEmojiSprite;
        }
        return emojiSprite;
    }
}
