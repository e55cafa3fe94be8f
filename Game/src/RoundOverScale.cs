/*
 * Plays one team's side of the round-over screen. Setup stacks one column chunk for each match
 * point already won and lights the same number of tally blips. It then slides one baby emoji per
 * round point along X, and each arrival raises the displayed round score. When that count reaches
 * the round score, or straight away when the round score is zero, OnScaleAnimationComplete fires.
 * The caller then sets a delay and calls AnimateScaleAction to play the win, loss or tie-rule
 * result. A win adds a numbered chunk and a dotless chunk and slides the column up by one spacing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class RoundOverScale : RectTransformBehaviour
{
    /// <summary>
    /// The outcome AnimateScaleAction plays: a point, no point, or no point because a tie cannot
    /// win the match.
    /// </summary>
    public enum ScaleAction
    {
        GetsPoint,
        NoPoint,
        NoPointBecauseTie
    }
    [Header("References")]
    [SerializeField]
    protected Image _teamEmoji;
    [SerializeField]
    protected Image _scoreDisplay;
    [SerializeField]
    protected TextMeshProUGUI _scoreText;
    [SerializeField]
    protected Image _scoreDisplayImageDisplay;
    [SerializeField]
    protected Sprite _winSprite;
    [SerializeField]
    protected Sprite _loseSprite;
    [SerializeField]
    protected RectTransform _babyEmojiParent;
    [SerializeField]
    protected RectTransform _columnChunkParent;
    [SerializeField]
    protected RoundOverBabyEmoji _babyEmojiPrefab;
    [SerializeField]
    protected RoundOverColumnChunk _columnChunkPrefab;
    [SerializeField]
    protected RectTransform _victoryWooshContainer;
    [SerializeField]
    protected ScoreTallyColumn _scoreTallyColumn;
    [Header("Settings")]
    [SerializeField]
    protected Color _displayWinColor;
    [SerializeField]
    protected Color _displayLoseColor;
    [SerializeField]
    protected Color _displayLoseTextColor;
    [SerializeField]
    protected Vector2 _firstBabyEmojiStartPos;
    [SerializeField]
    protected float _babyEmojiEndPosX;
    [SerializeField]
    protected float _spaceBetweenBabyEmojis;
    [SerializeField]
    protected float _babyEmojiSpeed;
    [SerializeField]
    protected Vector2 _firstColumnChunkStartPos;
    [SerializeField]
    protected float _spaceBetweenColumnChunks;
    [SerializeField]
    protected float _victoryJitterMultiplier;
    [Header("Get Point Punch Emoji Scale Settings")]
    [SerializeField]
    protected Vector3 _getPointPunchEmojiScaleTo;
    [SerializeField]
    protected float _getPointPunchEmojiScaleTime;
    [SerializeField]
    protected int _getPointPunchEmojiScaleVibrato;
    [SerializeField]
    protected float _getPointPunchEmojiScaleElasticity;
    [Header("Victory Woosh Animation Settings")]
    [SerializeField]
    protected float _animateWooshEndPosY;
    [SerializeField]
    protected float _animateWooshTime;
    [SerializeField]
    protected Ease _animateWooshEase;
    [Header("Column Animation Settings")]
    [SerializeField]
    protected float _columnAnimateUpTime;
    [SerializeField]
    protected Ease _columnAnimateUpEase;
    [SerializeField]
    protected AnimationCurve _columnAnimateUpCurve;
    [SerializeField]
    protected bool _columnAnimateUsingEaseNotCurve;
    [Header("Losing Team Animation Settings")]
    [SerializeField]
    protected float _losingTeamScaleDownTo;
    [SerializeField]
    protected float _losingTeamScaleDownTime;
    [SerializeField]
    protected Ease _losingTeamScaleDownEase;
    [SerializeField]
    protected float _losingTeamRotateTo;
    [SerializeField]
    protected float _losingTeamRotateTime;
    [SerializeField]
    protected Ease _losingTeamRotateEase;
    [Header("Winning Team Animation Settings")]
    [SerializeField]
    protected float _winningTeamScaleUpTo;

    /// <summary>
    /// Round state written by Setup and read by the animation steps that follow.
    /// </summary>
    protected TeamDefinition _team;
    protected int _roundScore;
    protected int _initialMatchScore;
    protected int _currentDisplayedScore;
    /// <summary>
    /// Y drops by _spaceBetweenColumnChunks after each spawn, so chunks stack downward from
    /// _firstColumnChunkStartPos.
    /// </summary>
    protected Vector2 _nextColumnChunkSpawnPos;
    protected int _numColumnChunksSpawned;

    /// <summary>
    /// The most recent chunk spawned with its dot hidden; ReactivateDisabledDot shows that dot
    /// again.
    /// </summary>
    protected RoundOverColumnChunk _columnChunkWithoutDot;

    /// <summary>
    /// Seconds AnimateScaleAction waits before it plays the chosen outcome.
    /// </summary>
    protected float _scaleActionDelay;

    /// <summary>
    /// Fires once per round, after the last baby emoji arrives or directly inside Setup when
    /// roundScore is 0, so a listener must be attached before Setup is called.
    /// </summary>
    public Action OnScaleAnimationComplete = () => { };

    protected List<RoundOverColumnChunk> _columnChunks = new List<RoundOverColumnChunk>();
    /// <summary>
    /// The subset of _columnChunks that carry a number; these get bumped when a newer scored chunk
    /// spawns and get hidden by ClearScoreOnAllColumnChunks.
    /// </summary>
    protected List<RoundOverColumnChunk> _columnChunksDisplayingScore = new List<RoundOverColumnChunk>();

    public TeamDefinition team
    {
        get
        {
            return _team;
        }
    }

    /// <summary>
    /// The score label and image display are reset before anything spawns, because
    /// SpawnAndMoveTheBabies may complete at once and run listeners that expect the reset UI.
    /// </summary>
    public void Setup(TeamDefinition team, int roundScore, int initialMatchScore)
    {
        _team = team;
        _roundScore = roundScore;
        _initialMatchScore = initialMatchScore;

        _teamEmoji.sprite = team.teamEmoji;
        _currentDisplayedScore = 0;

        _scoreText.gameObject.SetActive(true);
        _scoreText.text = "0";
        _scoreDisplayImageDisplay.gameObject.SetActive(false);

        _scoreTallyColumn.ShowScoreTally(_initialMatchScore);

        SpawnTheColumns();
        SpawnAndMoveTheBabies();
    }

    /// <summary>
    /// Runs just before a new scored chunk gets 1, so older chunks count upward. After three spawns
    /// the first (top) chunk shows 3, the next 2, and the newest (lowest) 1.
    /// </summary>
    protected void IncrementAllChunkScores()
    {
        for(int i = 0; i < _columnChunksDisplayingScore.Count; i++)
        {
            _columnChunksDisplayingScore[i].IncrementScore();
        }
    }

    /// <summary>
    /// The chunks stack downward, so the parent moves up by spacing × initialMatchScore to
    /// compensate. For example, 3 chunks with spacing 50 raise the parent by 150.
    /// </summary>
    protected void SpawnTheColumns()
    {
        _nextColumnChunkSpawnPos = _firstColumnChunkStartPos;

        for(int i = 0; i < _initialMatchScore; i++)
        {
            SpawnColumnChunk(true);
        }

        Vector2 newAnchoredPos = _columnChunkParent.anchoredPosition;
        newAnchoredPos.y += _spaceBetweenColumnChunks * _initialMatchScore;
        _columnChunkParent.anchoredPosition = newAnchoredPos;
    }

    protected void SpawnColumnChunkWithoutDot()
    {
        _columnChunkWithoutDot = SpawnColumnChunk(false);
        _columnChunkWithoutDot.SetDot(false);
    }

    /// <summary>
    /// Counts the spawn, colors the dot, optionally numbers it, places it at the next slot and
    /// moves the slot down one spacing. The chunk is always added to _columnChunks.
    /// </summary>
    protected RoundOverColumnChunk SpawnColumnChunk(bool showScore)
    {
        _numColumnChunksSpawned++;

        RoundOverColumnChunk chunk = GameObject.Instantiate(_columnChunkPrefab, _columnChunkParent);
        chunk.SetDotColor(_team.teamColor);
        if (showScore)
        {
            IncrementAllChunkScores();
            chunk.SetScore(1);
            _columnChunksDisplayingScore.Add(chunk);
        }
        chunk.rectTransform.anchoredPosition = _nextColumnChunkSpawnPos;
        _nextColumnChunkSpawnPos.y -= _spaceBetweenColumnChunks;
        _columnChunks.Add(chunk);
        return chunk;
    }

    /// <summary>
    /// Adds unnumbered chunks below the current stack without moving the column parent.
    /// </summary>
    public void SpawnMoreColumnChunks(int numChunks)
    {
        for (int i = 0; i < numChunks; i++)
        {
            SpawnColumnChunk(false);
        }
    }

    public void ReactivateDisabledDot()
    {
        if (_columnChunkWithoutDot != null) _columnChunkWithoutDot.SetDot(true);
    }

    public void ClearScoreOnAllColumnChunks()
    {
        for(int i = 0; i < _columnChunksDisplayingScore.Count; i++)
        {
            _columnChunksDisplayingScore[i].TurnOffScore();
        }
    }

    /// <summary>
    /// The tally lights one more blip than the starting match score. The column, jitter, woosh and
    /// emoji-scale animations all start on the same frame.
    /// </summary>
    public void TeamGetsPoint()
    {
        AudioManager.Singleton().competitiveMode.ScaleBump();

        SetImageDisplay(_winSprite, _displayWinColor);

        _scoreTallyColumn.ShowScoreTally(_initialMatchScore + 1);

        AddAnotherColumnChunk();
        IncreaseJitter();
        AnimateWoosh();
        AnimateWinningTeam();
    }

    protected void AnimateWoosh()
    {
        _victoryWooshContainer.DOAnchorPosY(_animateWooshEndPosY, _animateWooshTime).SetEase(_animateWooshEase);
    }

    /// <summary>
    /// Scales the jitter found under the team emoji; nothing happens if there is none. For example,
    /// a radius of 2 with a multiplier of 1.5 becomes 3.
    /// </summary>
    protected void IncreaseJitter()
    {
        CuteJitter jitter = _teamEmoji.GetComponentInChildren<CuteJitter>();
        if (jitter != null)
        {
            jitter.SetRadius(jitter.radius * _victoryJitterMultiplier);
            jitter.SetSpeed(jitter.speed * _victoryJitterMultiplier);
        }
    }

    public void SetAnimateScaleActionDelay(float scaleActionDelay)
    {
        _scaleActionDelay = scaleActionDelay;
    }

    /// <summary>
    /// Only schedules the outcome. The chosen method runs after _scaleActionDelay through
    /// DOTweenInvoke, so SetAnimateScaleActionDelay must be called first for a delay other than the
    /// default of zero.
    /// </summary>
    public void AnimateScaleAction(ScaleAction scaleAction)
    {
        switch (scaleAction)
        {
            case ScaleAction.GetsPoint:
                DOTweenInvoke(TeamGetsPoint, _scaleActionDelay);
                break;
            case ScaleAction.NoPoint:
                DOTweenInvoke(TeamDoesNotGetPoint, _scaleActionDelay);
                break;
            case ScaleAction.NoPointBecauseTie:
                DOTweenInvoke(TeamDoesNotGetPointBecauseOfTieRule, _scaleActionDelay);
                break;
            default:
                Debug.LogErrorFormat("Scale action {0} has not been implemented.", scaleAction.ToString());
                break;
        }
    }

    public void TeamDoesNotGetPoint()
    {
        DarkenImageDisplay(_displayLoseColor);
        AnimateLosingTeam();
    }

    /// <summary>
    /// Unlike TeamDoesNotGetPoint, the score label stays visible and its number is replaced by the
    /// message text.
    /// </summary>
    public void TeamDoesNotGetPointBecauseOfTieRule()
    {
        SetImageText("CAN'T WIN FROM TIE!", _displayLoseTextColor, _displayLoseColor);
        AnimateLosingTeam();
    }

    /// <summary>
    /// Scale and rotation run as separate tweens, each with its own time and ease.
    /// </summary>
    protected void AnimateLosingTeam()
    {
        _teamEmoji.transform.DOScale(_losingTeamScaleDownTo, _losingTeamScaleDownTime).SetEase(_losingTeamScaleDownEase);
        _teamEmoji.transform.DOLocalRotate(new Vector3(0, 0, _losingTeamRotateTo), _losingTeamRotateTime).SetEase(_losingTeamRotateEase);
    }

    protected void AnimateWinningTeam()
    {
        _teamEmoji.transform.DOScale(_winningTeamScaleUpTo, _losingTeamScaleDownTime).SetEase(_losingTeamScaleDownEase);
    }

    /// <summary>
    /// Swaps the number for the sprite image and tints the backing display.
    /// </summary>
    protected void SetImageDisplay(Sprite sprite, Color displayColor)
    {
        _scoreText.gameObject.SetActive(false);
        _scoreDisplayImageDisplay.gameObject.SetActive(true);

        _scoreDisplayImageDisplay.sprite = sprite;
        _scoreDisplay.color = displayColor;
    }

    /// <summary>
    /// Hides both the number and the sprite, leaving only the tinted backing display.
    /// </summary>
    protected void DarkenImageDisplay(Color displayColor)
    {
        _scoreText.gameObject.SetActive(false);
        _scoreDisplayImageDisplay.gameObject.SetActive(false);

        _scoreDisplay.color = displayColor;
    }

    protected void SetImageText(string text, Color textColor, Color displayColor)
    {
        _scoreText.text = text;
        _scoreText.color = textColor;
        _scoreDisplay.color = displayColor;
    }

    /// <summary>
    /// Adds a numbered chunk and then a dotless chunk below it. The relative tween raises the
    /// column by one spacing over _columnAnimateUpTime, using either the enum ease or the custom
    /// curve depending on _columnAnimateUsingEaseNotCurve.
    /// </summary>
    protected void AddAnotherColumnChunk()
    {
        SpawnColumnChunk(true);
        SpawnColumnChunkWithoutDot();

        if (_columnAnimateUsingEaseNotCurve)
        {
            _columnChunkParent.DOAnchorPosY(_spaceBetweenColumnChunks, _columnAnimateUpTime).SetRelative(true).SetEase(_columnAnimateUpEase);
        }
        else
        {
            _columnChunkParent.DOAnchorPosY(_spaceBetweenColumnChunks, _columnAnimateUpTime).SetRelative(true).SetEase(_columnAnimateUpCurve);
        }
    }

    /// <summary>
    /// Each emoji starts one spacing further along X than the last. With speed-based tweens they
    /// all move at the same rate, so they arrive one after another and each arrival calls
    /// IncrementScoreDisplay.
    /// </summary>
    protected void SpawnAndMoveTheBabies()
    {
        if (_roundScore > 0)
        {
            Vector2 spawnPos = _firstBabyEmojiStartPos;
            for (int i = 0; i < _roundScore; i++)
            {
                RoundOverBabyEmoji babyEmoji = GameObject.Instantiate(_babyEmojiPrefab, _babyEmojiParent);
                babyEmoji.SetEmoji(_team.teamEmoji);

                babyEmoji.rectTransform.anchoredPosition = spawnPos;
                babyEmoji.rectTransform.DOAnchorPosX(_babyEmojiEndPosX, _babyEmojiSpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(IncrementScoreDisplay);
                spawnPos.x += _spaceBetweenBabyEmojis;
            }
        }
        else
        {
            OnScaleAnimationComplete();
        }
    }

    /// <summary>
    /// The count climbs 1, 2, … up to roundScore, so the &gt;= check fires OnScaleAnimationComplete
    /// once, on the final arrival.
    /// </summary>
    protected void IncrementScoreDisplay()
    {
        AudioManager.Singleton().competitiveMode.ScaleBlip();

        _currentDisplayedScore++;
        _scoreText.text = _currentDisplayedScore.ToString();

        _teamEmoji.rectTransform.DOPunchScale(_getPointPunchEmojiScaleTo, _getPointPunchEmojiScaleTime, _getPointPunchEmojiScaleVibrato, _getPointPunchEmojiScaleElasticity);

        if(_currentDisplayedScore >= _roundScore)
        {
            OnScaleAnimationComplete();
        }
    }

    public RectTransform GetColumn()
    {
        return _columnChunkParent;
    }
}
