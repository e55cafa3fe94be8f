/*
 * Builds and animates the grid of player photo buttons on the guesser player select screen.
 * SetupCrowd clears the old buttons, creates one per player, lays them out in staggered rows at a
 * scale that shrinks as the count grows, centers the container and starts a looping bounce wave.
 * Each button caches its grid spot so KillWave can snap it back when a wave is cut off.
 * GetPlayerWidgetFromID lends one button to the confirm overlay; the recorded index and borrow
 * flag make later off and onscreen moves skip that button until ReturnBorrowedWidget clears the
 * flag.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine.Events;
using System;

public class GuesserPlayerMenuContainer : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected RectTransform _playerWidgetContainer;

    [SerializeField]
    protected PlayerPhotoDisplayButton _playerWidgetPrefab;

    [SerializeField]
    protected RectTransform _crowdStartPos;

    [SerializeField]
    protected TextMeshProUGUI _playerSelectionLabel;

    [Header("Config")]
    [SerializeField]
    protected int _numWidgetsPerRow;

    [SerializeField]
    protected bool _overrideWidgetsPerRowCalculation;

    [SerializeField]
    protected float _horizontalWidgetPadding;

    [SerializeField]
    protected float _verticalWidgetPadding;
    
    [SerializeField]
    protected float _maxScale;

    [SerializeField]
    protected float _minScale;

    [SerializeField]
    protected int _numWidgetsForMinScale;

    [SerializeField]
    protected float _bounceHeight;

    [SerializeField]
    protected float _bounceDuration;

    [SerializeField]
    protected float _waveInterval;

    [SerializeField]
    protected float _bounceInterval;

    [Header("Move Widgets Animations")]
    [SerializeField]
    protected float _animateOnscreenTime;

    [SerializeField]
    protected float _animateOffscreenTime;

    [SerializeField]
    protected float _textFadeTime;

    public UnityEvent OnMoveOffscreenComplete;

    public UnityEvent OnMoveOnscreenComplete;

    public Action OnTransitionToNewPlayerTakePhotoComplete = delegate() {};

    /// <summary>
    /// Buttons in creation order; _confirmingPlayerIndex indexes into this list.
    /// </summary>
    protected List<PlayerPhotoDisplayButton> _playerWidgetList = new List<PlayerPhotoDisplayButton>();

    /// <summary>
    /// Player count for the debug crowd, changed by the arrow keys and kept at zero or above.
    /// </summary>
    protected int _numPlayersToFake;

    protected Sequence _waveSequence;

    /// <summary>
    /// Scale of the first button recorded before the crowd shrinks offscreen, so
    /// MoveWidgetsOnscreen can grow buttons back to it.
    /// </summary>
    protected float _widgetOnscreenScale;

    protected bool _crowdSetup;

    /// <summary>
    /// Set by GetPlayerWidgetFromID and not reset when the borrow ends; it only matters when a move
    /// is called with confirmingPlayer true.
    /// </summary>
    protected int _confirmingPlayerIndex;

    protected bool _widgetIsBeingBorrowed;

    public void EnterPlayerMenu()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("hotGradient");

        // The selection label is shown at once, with a zero-length fade, unless the group is
        // fresh.
        if( !PlayerDataManager.Singleton().IsFreshGroup() )
        {
            _playerSelectionLabel.DOFade(1f, 0f);
        }

        // DestroyCrowd is skipped while a button is lent out; SetupCrowd below still destroys and
        // rebuilds every button.
        if (_crowdSetup && !_widgetIsBeingBorrowed)
        {
            DestroyCrowd();
        }

        List<PlayerData> playerDatasToSetup = new List<PlayerData>();
        playerDatasToSetup.AddRange( PlayerDataManager.Singleton().GetCurrentModeAndTeamPlayerDataList() );

        SetupCrowd( playerDatasToSetup );
    }

    public void UpdatePlayerSelection()
    {
        // Input.GetKeyDown only reports the frame of the press, so this must be called every frame
        // for the debug keys to register.
        if( DebugConfig.Singleton().GetDebugGuesserPlayerSelectPlayerMenu() )
        {
            if( Input.GetKeyDown( KeyCode.UpArrow ) )
            {
                _numPlayersToFake++;
                FakeSetupCrowd(_numPlayersToFake);            
            }
            else if( Input.GetKeyDown( KeyCode.DownArrow ) )
            {
                _numPlayersToFake--;

                if( _numPlayersToFake < 0 )
                {
                    _numPlayersToFake = 0;
                }

                FakeSetupCrowd(_numPlayersToFake);
            }
        }
    }

    protected void FakeSetupCrowd( int numPlayers )
    {
        List<PlayerData> playerDataList = new List<PlayerData>();

        for( int i = 0; i < numPlayers; i++ )
        {
            PlayerData fakeData = null;

            if (PlayerDataManager.Singleton().GetPlayerCount(ModeManager.Singleton().currentMode) > 0)
            {
                // Real players are reused in turn: 5 fakes over 2 real players take indices 0, 1,
                // 0, 1, 0, so player IDs repeat.
                int realPlayerIndex = (i % PlayerDataManager.Singleton().GetPlayerCount(ModeManager.Singleton().currentMode));
                PlayerData realPlayer = PlayerDataManager.Singleton().GetPlayerDataReadOnlyCollection(ModeManager.Singleton().currentMode)[realPlayerIndex];
                fakeData = new PlayerData(realPlayer.playerPhoto, 0, realPlayer.playerID, realPlayer.lastModified, -1);
            }
            else
            {
                // With no real players each fake gets a null photo and its loop index as ID.
                fakeData = new PlayerData(null, 0, i, new DateTime(), -1);
            }
            playerDataList.Add(fakeData);
        }

        SetupCrowd(playerDataList);
    }

    protected void SetupCrowd( List<PlayerData> playerDataList )
    {
        // Stops the wave before the buttons it animates are destroyed.
        KillWave();

        for (int i = 0; i < _playerWidgetList.Count; i++)
        {
            Destroy(_playerWidgetList[i].gameObject);
        }
        _playerWidgetList.Clear();

        //Calculate scale
        float scaleLerpT = Mathf.Clamp01( Mathf.InverseLerp( 0, (float)_numWidgetsForMinScale, (float)playerDataList.Count ) );
        // Scale falls linearly from _maxScale at zero players to _minScale at
        // _numWidgetsForMinScale players and stays there: with a limit of 20, 10 players give t =
        // 0.5 and the midpoint, while 30 players clamp to _minScale.
        float scale = Mathf.Lerp( _maxScale, _minScale, scaleLerpT );
        // Half a scaled button width plus half the scaled padding; odd rows start this far right
        // so the rows interlock.
        float horizontalOffset = ( ( _playerWidgetPrefab.rectTransform.sizeDelta.x * scale ) / 2f ) + ( ( _horizontalWidgetPadding * scale) / 2f );

        if ( playerDataList.Count > 0 )
        {
            int widgetsPerRow = GetWidgetsPerRowFromPlayerCount(playerDataList.Count);

            Vector2 myPos = _crowdStartPos.anchoredPosition;

            int col = 0;
            int row = 0;

            float minX = 0f;
            float maxX = 0f;
            float minY = 0f;
            float maxY = 0f;

            for (int i = 0; i < playerDataList.Count; i++)
            {
                PlayerPhotoDisplayButton playerDisplay = AddPlayerButton(playerDataList[i], false);
                
                playerDisplay.rectTransform.anchoredPosition = myPos;

                // The spot is cached before the wave starts, so KillWave and
                // GoToDefaultAnchoredPosition bring the button back here.
                playerDisplay.CacheDefaultAnchoredPosition();

                // Each new button becomes the first sibling, so later buttons draw behind earlier
                // ones.
                playerDisplay.rectTransform.SetAsFirstSibling();
                playerDisplay.transform.localScale = new Vector3(scale, scale, 1f);

                // The bounds track button anchor positions only, not button widths.
                if (i == 0)
                {
                    minX = maxX = myPos.x;
                    minY = maxY = myPos.y;
                }
                else
                {
                    if (myPos.x < minX)
                    {
                        minX = myPos.x;
                    }

                    if (myPos.x > maxX)
                    {
                        maxX = myPos.x;
                    }

                    if (myPos.y < minY)
                    {
                        minY = myPos.y;
                    }

                    if (myPos.y > maxY)
                    {
                        maxY = myPos.y;
                    }
                }

                col++;
                
                // Row wrap: with 4 per row the fifth button starts row 1, shifted right by
                // horizontalOffset and moved by _verticalWidgetPadding, which is not scaled.
                if (col >= widgetsPerRow)
                {
                    col = 0;
                    row++;

                    if (row % 2 == 0)
                    {
                        myPos.x = _crowdStartPos.anchoredPosition.x;
                    }
                    else
                    {
                        myPos.x = _crowdStartPos.anchoredPosition.x + horizontalOffset;
                    }

                    myPos.y += _verticalWidgetPadding;
                }
                else
                {
                    // Within a row the step is the padding times the scale.
                    myPos.x += (_horizontalWidgetPadding*scale);
                }
            }

            float widthSize = maxX - minX;
            float heightSize = maxY - minY;

            // With positive paddings the first button sits at the grid's minimum corner, so
            // shifting the container back by half the span centers the grid on the start point.
            _playerWidgetContainer.anchoredPosition = new Vector2(-widthSize / 2f, -heightSize / 2f);

            StartWave();
        }

        // Set even for an empty list, in which case no wave is started.
        _crowdSetup = true;
    }

    protected PlayerPhotoDisplayButton AddPlayerButton(PlayerData data, bool isMainDevice)
    {
        PlayerPhotoDisplayButton player = Instantiate<PlayerPhotoDisplayButton>(_playerWidgetPrefab);
        // worldPositionStays false keeps the prefab's local layout under the container.
        player.rectTransform.SetParent(_playerWidgetContainer, false);

        // In competitive mode the three-argument Init also adds the current team's emoji sticker.
        if( ModeManager.Singleton().IsCompetitiveMode() )
        {
            player.Init( data, _displayType, CompetitiveModeManager.Singleton().GetCurrentTeamDefinition() );
        }
        else
        {
            player.Init(data, _displayType);
        }

        _playerWidgetList.Add( player );
        return player;
    }

    protected void DestroyCrowd()
    {
        KillWave();

        for (int i = 0; i < _playerWidgetList.Count; i++)
        {
            Destroy(_playerWidgetList[i].gameObject);
        }
        _playerWidgetList.Clear();

        _crowdSetup = false;
    }

    protected int GetWidgetsPerRowFromPlayerCount(int playerCount)
    {
        // Without the override: under 13 players use 4 per row, 13 to 20 use 5, and 21 or more use
        // 6.
        if (_overrideWidgetsPerRowCalculation)
        {
            return _numWidgetsPerRow;
        }

        if (playerCount < 13)
        {
            return 4;
        }

        if (playerCount < 21)
        {
            return 5;
        }

        return 6;
    }

    protected void StartWave()
    {
        KillWave();

        _waveSequence = DOTween.Sequence();
        float startTime = 0f;

        for( int i = 0; i < _playerWidgetList.Count; i++ )
        {
            // Each button jumps once in place, since the target is its current spot, starting
            // _bounceInterval after the previous one: with 0.1 the starts are 0, 0.1, 0.2 and so
            // on.
            _waveSequence.Insert( startTime, _playerWidgetList[i].rectTransform.DOJumpAnchorPos( _playerWidgetList[i].rectTransform.anchoredPosition, _bounceHeight, 1, _bounceDuration ) );
            startTime += _bounceInterval;
        }

        // The pause is appended after the last jump ends, then the whole sequence repeats without
        // end.
        _waveSequence.AppendInterval( _waveInterval );
        _waveSequence.SetLoops(-1);
    }

    protected void KillWave()
    {
        // Killing mid-jump would leave buttons off their spots, so each is snapped back to its
        // cached position.
        _waveSequence.Kill();

        for( int i = 0; i < _playerWidgetList.Count; i++ )
        {
            _playerWidgetList[i].GoToDefaultAnchoredPosition();
        }
    }

    public PlayerPhotoDisplayButton GetPlayerWidgetFromID( int id )
    {
        // Returns null when no button has the ID; the index and borrow flag change only on a
        // match, taken at the first matching button.
        PlayerPhotoDisplayButton playerWidget = null;

        for( int i = 0; i < _playerWidgetList.Count; i++ )
        {
            if (_playerWidgetList[i].playerData.playerID == id)
            {
                playerWidget = _playerWidgetList[i];
                _confirmingPlayerIndex = i;
                _widgetIsBeingBorrowed = true;
                break;
            }
        }

        return playerWidget;
    }

    public void ReturnBorrowedWidget()
    {
        _widgetIsBeingBorrowed = false;
    }

    public void AnimatePlayerSelectOut(bool confirmingPlayer = true)
    {
        MoveWidgetsOffscreen(confirmingPlayer);
        _playerSelectionLabel.DOFade(0f, _textFadeTime);
    }

    protected void MoveWidgetsOffscreen(bool confirmingPlayer = true)
    {
        KillWave();

        Sequence seq = DOTween.Sequence();

        // The interval makes the sequence, and so its completion event, last at least as long as
        // the label fade.
        seq.AppendInterval(_textFadeTime);

        for (int i = 0; i < _playerWidgetList.Count; i++)
        {
            if( i == 0 )
            {
                // SetupCrowd gives every button the same scale, so the first one stands for all.
                _widgetOnscreenScale = _playerWidgetList[i].transform.localScale.x;
            }

            // The borrowed button is left alone because the confirm overlay animates it.
            if(confirmingPlayer == false || i != _confirmingPlayerIndex)
            {
                seq.Join(_playerWidgetList[i].transform.DOScale(0f, _animateOffscreenTime));
            }
        }

        // With no buttons to scale, the completion still fires after the interval.
        seq.OnComplete(HandleOffscreenComplete);
    }

    protected void HandleOffscreenComplete()
    {
        OnMoveOffscreenComplete.Invoke();
    }

    public void AnimatePlayerSelectIn(bool confirmingPlayer = true)
    {
        MoveWidgetsOnscreen(confirmingPlayer);
        _playerSelectionLabel.DOFade(1f, _textFadeTime);
    }

    protected void MoveWidgetsOnscreen(bool confirmingPlayer = true)
    {
        Sequence seq = DOTween.Sequence();

        seq.AppendInterval(_textFadeTime);

        // When confirming with fewer than two buttons, the only button is the borrowed one, so an
        // extra interval stands in for the missing scale-up to keep the timing.
        if (confirmingPlayer == false || _playerWidgetList.Count >= 2)
        {
            for (int i = 0; i < _playerWidgetList.Count; i++)
            {
                if (confirmingPlayer == false || i != _confirmingPlayerIndex)
                {
                    // Positions are reset before growing from zero because the wave was killed
                    // when the buttons left.
                    _playerWidgetList[i].GoToDefaultAnchoredPosition();
                    seq.Join(_playerWidgetList[i].transform.DOScale(_widgetOnscreenScale, _animateOnscreenTime));
                }
            }
        }
        else
        {
            seq.AppendInterval(_animateOnscreenTime);
        }

        seq.OnComplete(HandleOnscreenComplete);
    }

    protected void HandleOnscreenComplete()
    {
        // The wave is restarted before the event is raised.
        StartWave();
        OnMoveOnscreenComplete.Invoke();
    }
}
